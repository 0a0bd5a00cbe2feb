/*
 * Keeps one user preference, Token, in a data-file table: Get creates an instance and loads it,
 * reading the file or first writing one from embedded default text when reading fails. The Token
 * setter updates both the field and the table row, but only Save writes the file, and both need
 * Load to have run. ChannelDirection chooses exact, higher or lower numbers in GalleryPage's
 * channel lookup.
 */
using System.Text;

using System.Data;
using System.IO;

namespace Zenvovex.mceIXNELIX.Application
{
  public enum ChannelDirection
  {
    Neutral,
    Up,
    Down
  }

  public class UserPreferences
  {
    private DataSet _userPreferencesPropertiesDataSet;

    private string _token;

    public UserPreferences()
    {
    }

    public string Token
    {
      get
      {
        return _token;
      }
      set
      {
        _token = value;
        DataRow row = _userPreferencesPropertiesDataSet.Tables["tbl_UserPreferences"].Rows.Find("Token");
        row["Value"] = value;
      }
    }

    public void Save()
    {
      Utilities.SaveDataFile(_userPreferencesPropertiesDataSet, _dataFile);
    }

    private string _dataFile = "tbl_UserPreferences.xml";

    private DataSet GetUserPreferencesFile()
    {
      DataSet dataSet = new DataSet();
      try
      {
        dataSet = Utilities.GetDataFile(_dataFile);
      }
      catch
      {
        // A read failure overwrites the file with the default from Resources before it is read
        // again.
        FileStream file = File.Create(Utilities.GetDataDirectory() + _dataFile);
        byte[] bytes = new System.Text.ASCIIEncoding().GetBytes(Resources.tbl_UserPreferences);
        file.Write(bytes, 0, bytes.Length);

        file.Close();
        file.Dispose();
        dataSet = Utilities.GetDataFile(_dataFile);

      }
      return dataSet;
    }

    public void Load()
    {
      _userPreferencesPropertiesDataSet = GetUserPreferencesFile();
      DataRow row = _userPreferencesPropertiesDataSet.Tables["tbl_UserPreferences"].Rows.Find("Token");
      _token = (string)row["Value"];
    }

    public static UserPreferences Get()
    {
      UserPreferences userPreferences = new UserPreferences();
      userPreferences.Load();
      return userPreferences;
    }
  }

}
