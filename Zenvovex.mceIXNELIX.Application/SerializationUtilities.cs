/*
 * Turns an object into XML text and back with XmlSerializer, building a new serializer on each
 * call for the value's runtime type or for the type given. Serialize throws on a null value
 * because it calls GetType on it.
 */
using System;
using System.IO;
using System.Xml.Serialization;

namespace Zenvovex.mceIXNELIX.Application {
    /// <summary>
    /// XML serialization of the model objects.
    /// </summary>
    public class SerializationUtilities {
        public static string Serialize(object value) {
            using (StringWriter writer = new StringWriter()) {
                new XmlSerializer(value.GetType()).Serialize(writer, value);
                return writer.ToString();
            }
        }

        public static object Deserialize(string xml, Type type) {
            using (StringReader reader = new StringReader(xml)) {
                return new XmlSerializer(type).Deserialize(reader);
            }
        }
    }
}
