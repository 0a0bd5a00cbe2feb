using System;
using System.ComponentModel;
using System.Xml.Serialization;
using Microsoft.MediaCenter.UI;

namespace Zenvovex.mceIXNELIX.Application {
    [Serializable]
    public class Channels : BindingList<Channel> {
        #region Public methods
        public const string assemblyXsltKey = "Zenvovex.mceIXNELIX.Application.Code.Xslt.Channels.xslt";

        /// <summary>
        /// Retrieve all channels.
        /// </summary>
        public static Channels GetAllChannels() {
            // get lookup info

            string channelDataXml = ChannelDA.GetAllChannels();

            // An empty DataSet comes back as an empty root element. Such results and an empty
            // string give null, not an empty list, so callers must check for null.
            if (String.IsNullOrEmpty(channelDataXml) || channelDataXml == "<Channels />" || channelDataXml == "<NewDataSet />") {
                return null;
            }

            // The XSLT is read from this assembly by its resource key. It reshapes the data-file
            // XML into the form the serializer reads back as Channels.
            string xmlData = DataTransformationManager.Transform(channelDataXml, typeof(Channels).Assembly, Channels.assemblyXsltKey);
            return (Channels)SerializationUtilities.Deserialize(xmlData, typeof(Channels));
        }

        /// <summary>
        /// Method to return the channels object from XML.
        /// </summary>
        /// <param name="xml">the xml string</param>
        /// <returns>a channels object</returns>
        public static Channels FromXml(string xml) {
            return (Channels)SerializationUtilities.Deserialize(xml, typeof(Channels));
        }

        /// <summary>
        /// Method to return the XML string.
        /// </summary>
        /// <param name="includeUrls">not used</param>
        /// <returns>the xml string</returns>
        public string ToXml(bool includeUrls) {
            return SerializationUtilities.Serialize(this);
        }

        #endregion

        #region Copy methods

        /// <summary>
        /// Clone the contents of one object into another.
        /// </summary>
        /// <param name="channels">the object to copy the contents to</param>
        public void CopyTo(Channels channels) {
            // The target is emptied first, so whatever it held before is lost and it ends with
            // exactly this list's items.
            channels.Clear();
            foreach (Channel channel in this) {
                channels.Add(channel);
            }
        }

        #endregion
    }


}
