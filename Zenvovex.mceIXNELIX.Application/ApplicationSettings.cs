/*
 * Loads the gallery's three filter choices from the first row of the tbl_ApplicationSettings
 * table, read through Utilities.GetDataFile, and Save writes them back to that same row and file.
 * An instance works only when made by Get, since Row and Save use the data set that Get stores,
 * and a plain new instance leaves it null.
 */
using System.Data;

namespace Zenvovex.mceIXNELIX.Application {
    /// <summary>
    /// The gallery's filter choices, kept in tbl_ApplicationSettings.xml in the data directory.
    /// </summary>
    public class ApplicationSettings {
        private const string DataFile = "tbl_ApplicationSettings.xml";
        private DataSet _applicationSettingsDataSet;

        public string GenreSelected { get; set; }
        public string LanguageSelected { get; set; }
        public string CountrySelected { get; set; }

        public static ApplicationSettings Get() {
            ApplicationSettings settings = new ApplicationSettings();
            settings._applicationSettingsDataSet = Utilities.GetDataFile(DataFile);
            DataRow row = settings.Row;
            // A DBNull cell becomes null through the as cast rather than throwing, so an empty
            // setting reads as null.
            settings.GenreSelected = row["GenreSelected"] as string;
            settings.LanguageSelected = row["LanguageSelected"] as string;
            settings.CountrySelected = row["CountrySelected"] as string;
            return settings;
        }

        public void Save() {
            DataRow row = Row;
            row["GenreSelected"] = GenreSelected;
            row["LanguageSelected"] = LanguageSelected;
            row["CountrySelected"] = CountrySelected;
            Utilities.SaveDataFile(_applicationSettingsDataSet, DataFile);
        }

        private DataRow Row {
            // Rows[0] throws when the table is empty, so the file must already hold one settings
            // row.
            get { return _applicationSettingsDataSet.Tables["tbl_ApplicationSettings"].Rows[0]; }
        }
    }
}
