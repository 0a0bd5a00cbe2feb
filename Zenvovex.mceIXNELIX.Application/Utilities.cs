using System;
using System.IO;
using System.Xml;
using System.Data;
using System.Drawing.Printing;
using System.Xml.Serialization;
using Microsoft.MediaCenter.UI;
using Microsoft.MediaCenter.Hosting;
using Zenvovex.mceIXNELIX.Application.Properties;
using Microsoft.Win32;

namespace Zenvovex.mceIXNELIX.Application {
    /// <summary>
    /// General Windows-type utilities class.
    /// </summary>
    public class Utilities {

        /// <summary>
        /// Method to return the Data Directory
        /// </summary>
        /// <returns>the full path for the data directory</returns>
        public static string GetDataDirectory() {
            return GetCurrentDirectory();
        }

        /// <summary>
        /// Method to return Images Directory
        /// </summary>
        /// <returns>the full path for the images directory</returns>
        public static string GetImagesDirectory() {
            return GetCurrentDirectory() + "Images\\";
        }

        /// <summary>
        /// Method to return the Logo Directory
        /// </summary>
        /// <returns>the full path for the logo directory</returns>
        public static string GetLogoDirectory() {
            return GetCurrentDirectory();
        }

        /// <summary>
        /// Retrieve the data file from the data directory.
        /// </summary>
        /// <param name="dataFileName">the name of the data file to retrieve</param>
        /// <returns>a DataSet containing the data from the file</returns>
        public static DataSet GetDataFile(string dataFileName) {
            TextReader tr = null;
            try {
                // local data file
                tr = new StreamReader(Utilities.GetDataDirectory() + dataFileName);
            } catch (DirectoryNotFoundException e) {
                throw new InvalidOperationException("The IXNELIX application data has not been correctly installed.", e);
            }

            XmlReader xr = new XmlTextReader(tr);
            DataSet ds = new DataSet(dataFileName);
            try {
                ds.ReadXml(xr);
            } finally {
                // Closed even when the file does not parse, so that it can be recreated.
                tr.Close();
                tr.Dispose();
            }
            return ds;
        }

        /// <summary>
        /// Save the DataSet into a data file in the data directory.
        /// </summary>
        /// <param name="dataSet">the DataSet containing the data to save</param>
        /// <param name="dataFileName">the name of the data file where the data will be saved</param>
        public static void SaveDataFile(DataSet dataSet, string dataFileName) {
            // local data file
            dataSet.WriteXml(Utilities.GetDataDirectory() + dataFileName, XmlWriteMode.WriteSchema);
        }

        /// <summary>
        /// Get the directory of the loader service, as registered with Windows.
        /// </summary>
        /// <returns>String containing the directory</returns>
        public static string GetCurrentDirectory() {

            RegistryKey rkLocalMachine = Registry.LocalMachine;
            RegistryKey system = rkLocalMachine.OpenSubKey("SYSTEM", false);
            RegistryKey controlSet = system.OpenSubKey("CurrentControlSet", false);
            RegistryKey services = controlSet.OpenSubKey("Services", false);
            RegistryKey service = services.OpenSubKey("Zenvovex.mceIXNELIX.LoaderService", false);

            string ResultPath = service.GetValue("ImagePath").ToString().Replace("\"", "").Replace("\\\\", "");
            service.Close();
            services.Close();
            controlSet.Close();
            system.Close();
            ResultPath = Path.GetDirectoryName(ResultPath) + "\\";

            return ResultPath;
        }
    }
}
