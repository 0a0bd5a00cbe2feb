/*
 * Reads tbl_Channels.xml from the data directory into a DataSet and returns its contents as an XML
 * string.
 */
using Microsoft.MediaCenter.UI;
using System.Data;

namespace Zenvovex.mceIXNELIX.Application
{
    public class ChannelDA
    {
        public static string GetAllChannels()
        {
            DataSet oDs = Utilities.GetDataFile("tbl_Channels.xml");
            string oXml = oDs.GetXml();
            oDs.Dispose();
            return oXml;
        }
    }
}
