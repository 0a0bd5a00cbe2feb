using System.IO;
using System.Reflection;
using System.Xml;
using System.Xml.Xsl;

namespace Zenvovex.mceIXNELIX.Application {
    /// <summary>
    /// Applies the XSLT stylesheets embedded in an assembly.
    /// </summary>
    public class DataTransformationManager {
        /// <summary>
        /// Transform xml with the stylesheet embedded under resourceName.
        /// </summary>
        public static string Transform(string xml, Assembly assembly, string resourceName) {
            XslCompiledTransform transform = new XslCompiledTransform();
            using (Stream stylesheet = assembly.GetManifestResourceStream(resourceName)) {
                transform.Load(XmlReader.Create(stylesheet));
            }
            using (StringWriter writer = new StringWriter()) {
                transform.Transform(XmlReader.Create(new StringReader(xml)), null, writer);
                return writer.ToString();
            }
        }
    }
}
