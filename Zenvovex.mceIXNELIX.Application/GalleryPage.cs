/*
 * Drives a channel-gallery screen: it loads channels, favourite channel numbers and genre,
 * language and country lists from local data files, builds Content from them and tunes a channel
 * by setting Url. Filter choices reach ApplyFilter and FilterContent through ActiveFilterChanged,
 * which rebuild Content and save the choices. Toggling a favourite goes through
 * OnFavoritesChangedEvent, which saves locally for a guest or through the channels web service for
 * a signed-in user. Typed digits collect in SelectionChannelNumber until ChangeChannel tunes them.
 * Timers clear stale digits, refresh the clock, end the favourites message and, just after
 * construction, tune channel 1 and then show the menu.
 */
using System;
using System.Web.Services;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Resources;
using System.ComponentModel;
using System.Linq;

using Microsoft.MediaCenter.UI;

using Zenvovex.mceIXNELIX.Application.ChannelsWS;

namespace Zenvovex.mceIXNELIX.Application
{
  public class GalleryPage : ModelItem
  {
    private Choice genreFilters;
    private Choice countryFilters;
    private Choice languageFilters;
    private bool favoritesActive;
    private bool showMenu;
    private Channels _channels;
    private DataSet GenreDataSet;
    private DataSet CountriesDataSet;
    private DataSet LanguagesDataSet;
    /// <summary>
    /// Favourite channel numbers in the order they were added; both the favourites view and each
    /// gallery item's Favorite flag read this list.
    /// </summary>
    private List<int> _favorites;
    private User _currentUser;
    private ApplicationSettings _applicationSettings;
    private UserPreferences _userPreferences;
    private Timer _channelSelectionTimer;
    private Timer _currentTimeTimer;
    private Timer _favoriteMessageTimer;
    private Timer _initializeTimer;
    private Timer _showMenuTimer;
    private Channel _lastWatchedChannel;
    private Channel _currentWatchingChannel;
    private Channel _currentSelectedChannel;
    private int currentContentIndex;
    private IList content;
    private string url;
    private string currentTime;
    /// <summary>
    /// Digits typed on the remote, at most four; empty means nothing typed, which ChangeChannel
    /// treats as a request for the last watched channel.
    /// </summary>
    private string selectionChannelNumber = "";

    public GalleryPage(User user)
    {
      _currentUser = user;
      _applicationSettings = ApplicationSettings.Get();
      _userPreferences = UserPreferences.Get();
      GenreDataSet = Utilities.GetDataFile("tbl_Genres.xml");
      CountriesDataSet = Utilities.GetDataFile("tbl_Countries.xml");
      LanguagesDataSet = Utilities.GetDataFile("tbl_Languages.xml");
      // LoadChannels must run before LoadFavorites, which marks favourite channels by searching
      // the loaded list.
      LoadChannels();
      LoadFavorites();
      // Content must exist before CreateGalleryFilters runs, because ApplyFilter clears and
      // refills it.
      Content = new VirtualList(this, null) { EnableSlowDataRequests = false };
      CreateGalleryFilters();
      _currentTimeTimer = new Timer();
      _currentTimeTimer.Interval = 10000;
      _currentTimeTimer.Tick += new EventHandler(_currentTimeTimer_Tick);
      _currentTimeTimer.Enabled = true;
      // Calling the tick once by hand fills CurrentTime at once rather than leaving it null for
      // the first ten seconds.
      _currentTimeTimer_Tick(null, EventArgs.Empty);
      _channelSelectionTimer = new Timer();
      _channelSelectionTimer.Interval = 5000;
      _channelSelectionTimer.Tick += new EventHandler(_channelSelectionTimer_Tick);
      _channelSelectionTimer.Enabled = false;
      _favoriteMessageTimer = new Timer();
      _favoriteMessageTimer.Interval = 5000;
      _favoriteMessageTimer.Tick += new EventHandler(_favoriteMessageTimer_Tick);
      _favoriteMessageTimer.Enabled = false;
      _initializeTimer = new Timer();
      _initializeTimer.Interval = 100;
      _initializeTimer.Tick += new EventHandler(_initializeTimer_Tick);
      _initializeTimer.Enabled = false;
      _showMenuTimer = new Timer();
      _showMenuTimer.Interval = 100;
      _showMenuTimer.Tick += new EventHandler(_showMenuTimer_Tick);
      _showMenuTimer.Enabled = false;
      // Started last: 100 ms after construction its tick tunes channel 1, and 100 ms after that
      // the menu timer shows the menu.
      _initializeTimer.Enabled = true;
    }

    public User CurrentUser
    {
      get { return _currentUser; }
      set { _currentUser = value; }
    }

    /// <summary>
    /// True while the favourites message should show; setting it switches the timer off and then
    /// on, so each toggle starts a fresh five-second period.
    /// </summary>
    public bool FavoritesMessageTimerActive
    {
      get
      {
        return _favoriteMessageTimer.Enabled;
      }
      set
      {
        _favoriteMessageTimer.Enabled = false;
        _favoriteMessageTimer.Enabled = value;
      }
    }

    /// <summary>
    /// Ends the message five seconds after it was started and tells bindings that the flag has
    /// changed.
    /// </summary>
    private void _favoriteMessageTimer_Tick(object sender, EventArgs e)
    {
      _favoriteMessageTimer.Enabled = false;
      FirePropertyChanged("FavoritesMessageTimerActive");
    }

    /// <summary>
    /// Runs once: writes "1" straight into the typed-number field, without a change notification,
    /// so the zero trigger of ChangeChannel tunes channel 1 if such a channel exists.
    /// </summary>
    private void _initializeTimer_Tick(object sender, EventArgs e)
    {
      _initializeTimer.Enabled = false;
      selectionChannelNumber = "1";
      ChangeChannel = 0;
      _showMenuTimer.Enabled = true;
    }

    private void _showMenuTimer_Tick(object sender, EventArgs e)
    {
      _showMenuTimer.Enabled = false;
      ShowMenu = true;
    }

    public void LoadChannels()
    {
      _channels = Channels.GetAllChannels();
    }

    public Channel CurrentWatchingChannel
    {
      get { return _currentWatchingChannel; }
      set { _currentWatchingChannel = value; }
    }

    public Channel LastWatchedChannel
    {
      get { return _lastWatchedChannel; }
      set { _lastWatchedChannel = value; }
    }

    public Channel CurrentSelectedChannel
    {
      get { return _currentSelectedChannel; }
      set { _currentSelectedChannel = value; }
    }

    /// <summary>
    /// Builds the three filter choices and restores the saved selection of each. The handler that
    /// calls ApplyFilter is attached only after all three choices exist, because the setters and
    /// the ChosenIndex changes raise ActiveFilterChanged and ApplyFilter reads all three; one
    /// explicit ApplyFilter then fills Content once.
    /// </summary>
    private void CreateGalleryFilters()
    {
      GenreFilters = GetDataFilters(this, GenreDataSet, "Genre", "Name", "Id");
      LanguageFilters = GetDataFilters(this, LanguagesDataSet, "Language", "Name", "Id");
      CountryFilters = GetDataFilters(this, CountriesDataSet, "Country", "Name", "Id");

      GenreFilters.ChosenIndex = FindFilter(GenreFilters, _applicationSettings.GenreSelected);
      LanguageFilters.ChosenIndex = FindFilter(LanguageFilters, _applicationSettings.LanguageSelected);
      CountryFilters.ChosenIndex = FindFilter(CountryFilters, _applicationSettings.CountrySelected);

      ApplyFilter();

      ActiveFilterChanged += delegate (object sender, EventArgs e) { ApplyFilter(); };
      // Turning favourites on shows only favourites, since FilterContent ignores the three filters
      // in that mode; turning it off reapplies the chosen filters.
      FavoritesActiveChanged += delegate (object sender, EventArgs e)
      {
        if (FavoritesActive)
        {
          FilterContent("all", "all", "all");
        }
        else
        {
          ApplyFilter();
        }
      };
    }

    /// <summary>
    /// Fires five seconds after the last digit and discards an unfinished number.
    /// </summary>
    private void _channelSelectionTimer_Tick(object sender, EventArgs e)
    {
      _channelSelectionTimer.Enabled = false;
      SelectionChannelNumber = "";
    }

    private void _currentTimeTimer_Tick(object sender, EventArgs e)
    {
      // The "h:mm tt" pattern gives a 12-hour time such as 3:07 PM, using the designator of the
      // current culture.
      CurrentTime = DateTime.Now.ToString("h:mm tt");
    }

    /// <summary>
    /// Write-only trigger. 0 tunes the typed number, or the last watched channel when nothing was
    /// typed. 1 and 2 tune the channel above or below the one now watching, where there is one.
    /// </summary>
    public int ChangeChannel
    {
      set
      {
        // submit is set when there is a number to act on: the typed digits, or, with nothing
        // typed, the last watched channel. Example: watching 7 after 3, with nothing typed, value
        // 0 tunes 3 and makes 7 the last watched, so repeated presses flip between the two.
        bool submit = false;
        int selectionNumber = 0;
        if (selectionChannelNumber == "")
        {
          if (_lastWatchedChannel != null)
          {
            selectionNumber = _lastWatchedChannel.Number;
            submit = true;
          }
        }
        else
        {
          // Typed digits are consumed and cleared here, with a change notification, whichever
          // direction is asked for; for value 1 or 2 only the clearing matters.
          selectionNumber = Convert.ToInt32(selectionChannelNumber);
          SelectionChannelNumber = "";
          submit = true;
        }

        Channel channel = null;

        if (submit)
        {
          switch (value)
          {
            case 0:
              channel = GetChannel(selectionNumber, ChannelDirection.Neutral);
              GoToChannel(selectionNumber);
              break;
            case 1:
              // Up and Down step from the watching channel to its nearest numbered neighbour; past
              // the top or bottom of the range GetChannel returns null and nothing is tuned.
              channel = GetChannel(_currentWatchingChannel.Number, ChannelDirection.Up);
              if (channel != null)
                GoToChannel(channel.Number);
              break;
            case 2:
              channel = GetChannel(_currentWatchingChannel.Number, ChannelDirection.Down);
              if (channel != null)
                GoToChannel(channel.Number);
              break;
          }
        }
        else
        {
          if (selectionChannelNumber != "")
          {
            selectionChannelNumber = "";
          }
        }
      }
    }

    private void GoToChannel(int number)
    {
      // A number that no channel has tunes nothing.
      Channel channel = GetChannel(number, ChannelDirection.Neutral);
      if (channel == null)
        return;
      // The previous channel becomes the last watched one even when the same number is tuned
      // again, so tuning 5 while on 5 leaves both at 5.
      _lastWatchedChannel = _currentWatchingChannel;
      _currentWatchingChannel = channel;

      // Channels whose tags contain the adult marker, matched case-sensitively, get one of three
      // stream addresses: a sign-in notice for a guest, a blocked notice for a user without
      // AllowAdult, or the normal stream. Each address ends with the channel number.
      if (channel.Tags.IndexOf("xxxadult") > -1)
      {
        if (_currentUser == null)
        {
          Url = "http://www.streamhost.example/mustbeloggedin.asx?channel=" + _currentWatchingChannel.Number.ToString();
        }
        else
        {
          if (!_currentUser.AllowAdult)
          {
            Url = "http://www.streamhost.example/adultblocked.asx?channel=" + _currentWatchingChannel.Number.ToString();
          }
          else
          {
            Url = "http://www.streamhost.example/streams.aspx?channel=" + _currentWatchingChannel.Number.ToString();
          }
        }
      }
      else
      {
        Url = "http://www.streamhost.example/streams.aspx?channel=" + _currentWatchingChannel.Number.ToString();
      }
    }

    /// <summary>
    /// Picks by number: Neutral the exact match, Up the smallest higher number, Down the largest
    /// lower one. With channels 3, 5 and 9, from 5 Up gives 9 and Down gives 3; from 9 Up finds
    /// none, and the exception from First is swallowed so null comes back. A direction outside the
    /// three cases also gives null.
    /// </summary>
    private Channel GetChannel(int number, ChannelDirection direction)
    {
      IEnumerable<Channel> channels = null;
      switch (direction)
      {
        case ChannelDirection.Neutral:
          channels = from channel in _channels
                     where channel.Number == number
                     orderby channel.Number ascending
                     select channel;
          break;
        case ChannelDirection.Up:
          channels = from channel in _channels
                     where channel.Number > number
                     orderby channel.Number ascending
                     select channel;
          break;
        case ChannelDirection.Down:
          channels = from channel in _channels
                     where channel.Number < number
                     orderby channel.Number descending
                     select channel;
          break;
      }

      if (channels != null)
      {
        try
        {
          return channels.First();
        }
        catch { }
      }
      return null;
    }

    /// <summary>
    /// Write-only: each digit is appended while fewer than four are held, so a fifth is dropped.
    /// The timer is restarted even then, keeping the number for five seconds after the latest
    /// press.
    /// </summary>
    public string AddChannelNumber
    {
      set
      {
        if (SelectionChannelNumber.Length < 4)
        {
          SelectionChannelNumber += value;
        }
        _channelSelectionTimer.Enabled = false;
        _channelSelectionTimer.Enabled = true;
      }
    }

    public string SelectionChannelNumber
    {
      get { return selectionChannelNumber; }
      // Only a real change notifies bindings; the start-up "1" written straight to the field
      // bypasses this setter.
      set
      {
        if (selectionChannelNumber != value)
        {
          selectionChannelNumber = value;
          FirePropertyChanged("SelectionChannelNumber");
        }
      }
    }

    public string CurrentTime
    {
      get { return currentTime; }
      set
      {
        if (currentTime != value)
        {
          currentTime = value;
          FirePropertyChanged("CurrentTime");
        }
      }
    }

    public bool ShowMenu
    {
      get { return showMenu; }
      set
      {
        if (showMenu != value)
        {
          showMenu = value;
          FirePropertyChanged("ShowMenu");
        }
      }
    }

    /// <summary>
    /// In favourites mode the text is fixed; otherwise it names the Description of each chosen
    /// filter, so all three choices must be set before it is read.
    /// </summary>
    public virtual string CurrentFiltersText
    {
      get
      {
        string filtersText = "Channel Listings by Favorites";
        if (!favoritesActive)
        {
          filtersText = "Channel listings by Genre: " + ((ModelItem)genreFilters.Chosen).Description
            + ";   Language: " + ((ModelItem)languageFilters.Chosen).Description
            + ";   Country: " + ((ModelItem)countryFilters.Chosen).Description + ";";
        }
        return filtersText;
      }
    }

    public string Url
    {
      get
      {
        return url;
      }
      // Bindings are told only of a real change, so tuning the channel already playing does not
      // notify them.
      set
      {
        if (url != value)
        {
          url = value;
          FirePropertyChanged("Url");
        }
      }
    }

    
    public string FavoritesChangedMessage
    {
      get
      {
        // Reads the flag from the watching channel, which LoadFavorites sets and
        // OnFavoritesChangedEvent keeps in step.
        if (_currentWatchingChannel.Favorite)
        {
          return "Added to Favorites";
        }
        else
          return "Removed from Favorites";
      }
      // The value given is ignored; any assignment only prompts bindings to read the getter again,
      // which reports the watching channel's current flag.
      set
      {
        FirePropertyChanged("FavoritesChangedMessage");
      }
    }

    public virtual bool FavoritesActive
    {
      get
      {
        return favoritesActive;
      }
      // Raises FavoritesActiveChanged even when the value is unchanged, so setting it again still
      // rebuilds Content.
      set
      {
        favoritesActive = value;
        OnFavoritesActiveChanged(null, EventArgs.Empty);
      }
    }
    
    /// <summary>
    /// Toggles the watching channel's favourite state through OnFavoritesChangedEvent; the result
    /// is always false.
    /// </summary>
    public virtual bool FavoritesChanged()
    {
      OnFavoritesChangedEvent(this, EventArgs.Empty);
      return false;
    }

    public virtual Choice GenreFilters
    {
      get
      {
        return genreFilters;
      }
      // Moves the ChosenChanged subscription from the old choice to the new one, so only the
      // current choice drives filtering, and raises ActiveFilterChanged at once because the active
      // filter may now differ.
      set
      {
        if (genreFilters != value)
        {
         
          if (genreFilters != null)
            genreFilters.ChosenChanged -= OnActiveFilterChanged;
          genreFilters = value;
          if (genreFilters != null)
            genreFilters.ChosenChanged += OnActiveFilterChanged;

          OnActiveFilterChanged(genreFilters, EventArgs.Empty);

          FirePropertyChanged("GenreFilters");
        }
      }
    }

    public virtual Choice CountryFilters
    {
      get
      {
        return countryFilters;
      }
      // Same subscription swap as GenreFilters, for the country choice.
      set
      {
        if (countryFilters != value)
        {
         
          if (countryFilters != null)
            countryFilters.ChosenChanged -= OnActiveFilterChanged;
          countryFilters = value;
          if (countryFilters != null)
            countryFilters.ChosenChanged += OnActiveFilterChanged;

          OnActiveFilterChanged(countryFilters, EventArgs.Empty);

          FirePropertyChanged("CountryFilters");
        }
      }
    }

    public virtual Choice LanguageFilters
    {
      get
      {
        return languageFilters;
      }
      // Same subscription swap as GenreFilters, for the language choice.
      set
      {
        if (languageFilters != value)
        {
         
          if (languageFilters != null)
            languageFilters.ChosenChanged -= OnActiveFilterChanged;
          languageFilters = value;
          if (languageFilters != null)
            languageFilters.ChosenChanged += OnActiveFilterChanged;

          OnActiveFilterChanged(languageFilters, EventArgs.Empty);

          FirePropertyChanged("LanguageFilters");
        }
      }
    }

    public event EventHandler ActiveFilterChanged;

    /// <summary>
    /// Listeners receive this page as sender and empty args whatever the caller passed, so which
    /// Choice changed is not reported.
    /// </summary>
    protected virtual void OnActiveFilterChanged(object sender, EventArgs args)
    {
      if (ActiveFilterChanged != null)
        ActiveFilterChanged(this, EventArgs.Empty);
    }

    public event EventHandler FavoritesActiveChanged;

    protected virtual void OnFavoritesActiveChanged(object sender, EventArgs args)
    {
      if (FavoritesActiveChanged != null)
        FavoritesActiveChanged(this, EventArgs.Empty);
    }

    public event EventHandler FavoritesChangedEvent;

    /// <summary>
    /// Toggles the watching channel's number in _favorites and its Favorite flag together, saves,
    /// reapplies the filters so a favourites view gains or drops the channel, then assigns the
    /// message to prompt its refresh. Example: favourites [4, 9] while watching 9 become [4], and
    /// the flag turns false.
    /// </summary>
    protected virtual void OnFavoritesChangedEvent(object sender, EventArgs args)
    {
      if (_favorites.IndexOf(_currentWatchingChannel.Number) == -1)
      {
        _favorites.Add(_currentWatchingChannel.Number);
        _currentWatchingChannel.Favorite = true;
      }
      else
      {
        _favorites.Remove(_currentWatchingChannel.Number);
        _currentWatchingChannel.Favorite = false;
      }

      SaveFavorites();

      ApplyFilter();

      FavoritesChangedMessage = "";
    }

    private void SaveFavorites()
    {
      // A guest's favourites live in a local file: the table is emptied and rebuilt with one row
      // per number, then the whole file is written.
      if (_currentUser == null)
      {
        DataSet favoritesDataSet = GetFavoritesFile();
        DataTable favoritesTable = favoritesDataSet.Tables["tbl_Favorites"];
        favoritesTable.Rows.Clear();
        foreach (int number in _favorites)
        {
          DataRow favoritesRow = favoritesTable.NewRow();
          favoritesRow["Favorite"] = number;
          favoritesTable.Rows.Add(favoritesRow);
        }
        Utilities.SaveDataFile(favoritesDataSet, "tbl_Favorites.xml");
      }
      else
      {
        // Numbers are joined with commas, so [5, 12, 40] gives "5,12,40" and an empty list gives
        // an empty string.
        string numbers = "";
        bool first = true;
        foreach (int number in _favorites)
        {
          if (first)
          {
            numbers += number.ToString();
            first = false;
          }
          else
          {
            numbers += "," + number;
          }
        }

        // The payload is email, password and numbers separated by '|', encrypted by EncodeHelper
        // before it is sent.
        string v = _currentUser.EmailAddress + "|" + _currentUser.Password + "|" + numbers;
        string encryptedString = EncodeHelper.Encrypt(v, true);

        ChannelsWS.ChannelsWS cw = new ChannelsWS.ChannelsWS();
        // The finally block disposes the web service client even when the call throws; the
        // exception still reaches the caller.
        try
        {
          cw.SaveFavorites(encryptedString);
        }
        finally
        {
          cw.Dispose();
        }
      }
    }

    /// <summary>
    /// Lists channels for the chosen filters and saves the three Descriptions to application
    /// settings on every call, so the next start restores them through FindFilter. Arguments go in
    /// genre, country, language order to match FilterContent's parameters. In favourites mode
    /// FilterContent ignores them, but they are still saved.
    /// </summary>
    private void ApplyFilter()
    {
      DataSetHelpers.Filter genreFilter = (DataSetHelpers.Filter)GenreFilters.Chosen;
      DataSetHelpers.Filter languageFilter = (DataSetHelpers.Filter)LanguageFilters.Chosen;
      DataSetHelpers.Filter countryFilter = (DataSetHelpers.Filter)CountryFilters.Chosen;
      
      FilterContent(genreFilter.Description, countryFilter.Description, languageFilter.Description);

      _applicationSettings.GenreSelected = genreFilter.Description;
      _applicationSettings.LanguageSelected = languageFilter.Description;
      _applicationSettings.CountrySelected = countryFilter.Description;

      _applicationSettings.Save();
    }

    /// <summary>
    /// Returns the index of the first option whose Description matches exactly, or 0, the leading
    /// option built from Resources.WebTV_Filter_All, when none does, as with a saved genre missing
    /// from the data file.
    /// </summary>
    private int FindFilter(Choice choices, string text)
    {
      int foundIndex = 0;
      for (int i = 0; i < choices.Options.Count; i++)
      {
        DataSetHelpers.Filter filter = (DataSetHelpers.Filter)choices.Options[i];
        if (filter.Description == text)
        {
          foundIndex = i;
          break;
        }
      }
      return foundIndex;
    }

    /// <summary>
    /// Option 0 is the filter built from Resources.WebTV_Filter_All, followed by one Filter per
    /// table row in row order; that first option starts as the choice. Only the name column is
    /// read.
    /// </summary>
    private Choice GetDataFilters(GalleryPage page, DataSet dataSet, string tableName, string nameColumn, string idColumn)
    {
      ArrayListDataSet items = new ArrayListDataSet(page);
      ModelItem filter = new DataSetHelpers.Filter(page, Resources.WebTV_Filter_All);
      items.Add(filter);
      DataTable table = dataSet.Tables[tableName];
      foreach (DataRow row in table.Rows)
      {
        string name = (string)row[nameColumn];
        ModelItem item = new DataSetHelpers.Filter(page, name);
        items.Add(item);
      }
      return new Choice(page, null, items) { Chosen = filter };
    }

    /// <summary>
    /// Rebuilds Content from scratch. Channels are sorted by name, and each filter whose lowercased
    /// text is not "all" keeps only channels whose lowercased Tags contain it as a substring, so
    /// the filters combine as AND; a genre "News" with the other two "all" keeps every channel with
    /// "news" anywhere in its tags.
    /// </summary>
    private void FilterContent(string genreFilter, string countryFilter, string languageFilter)
    {
      Content.Clear();

      genreFilter = genreFilter.ToLower();
      countryFilter = countryFilter.ToLower();
      languageFilter = languageFilter.ToLower();

      IEnumerable<Channel> channels = from channel in _channels
                                  orderby channel.Name ascending
                                  select channel;

      if (!FavoritesActive)
      {
        if (genreFilter != "all")
        {
          channels = from channel in channels
                     where channel.Tags.ToLower().Contains(genreFilter)
                     orderby channel.Name ascending
                     select channel;
        }

        if (countryFilter != "all")
        {
          channels = from channel in channels
                     where channel.Tags.ToLower().Contains(countryFilter)
                     orderby channel.Name ascending
                     select channel;
        }

        if (languageFilter != "all")
        {
          channels = from channel in channels
                       where channel.Tags.ToLower().Contains(languageFilter)
                       orderby channel.Name ascending
                       select channel;
        }

        foreach (Channel channel in channels)
        {
          Content.Add(CreateGalleryItem(channel));
        }
      }
      else
      {
        // Favourites mode ignores all three filters and keeps, still in name order, only channels
        // whose number is in _favorites.
        foreach (Channel channel in channels)
        {
          if (_favorites.IndexOf(channel.Number) > -1)
          {
            Content.Add(CreateGalleryItem(channel));
          }
        }
      }
    }

    /// <summary>
    /// The Favorite flag is captured when the item is built, so Content must be rebuilt for a
    /// toggle to show. Invoking the item parses its Number back to an int and tunes that channel.
    /// </summary>
    private DataSetHelpers.GalleryItem CreateGalleryItem(Channel channel)
    {
      DataSetHelpers.GalleryItem item = new DataSetHelpers.GalleryItem()
      {
        Name = channel.Name,
        Description = channel.Description,
        Id = channel.Id,
        Number = channel.Number.ToString(),
        Tags = channel.Tags,
        Favorite = _favorites.IndexOf(channel.Number) > -1
      };
      item.Invoked += delegate (object sender, EventArgs args)
      {
        DataSetHelpers.GalleryItem galleryItem = (DataSetHelpers.GalleryItem)sender;
        int number = Convert.ToInt32(galleryItem.Number);
        GoToChannel(number);
      };
      return item;
    }
    
    /// <summary>
    /// Looks up by Id rather than by number; First throws InvalidOperationException when no channel
    /// has that Id.
    /// </summary>
    private Channel GetChannel(int id)
    {
      IEnumerable<Channel> channels = from channel in _channels
                                       where channel.Id == id
                                       select channel;
      return channels.First();
    }
    
    public int CurrentContentIndex
    {
      get
      {
        return currentContentIndex;
      }
      set
      {
        // Casts the item at the index to ThumbnailCommand and records the channel with its number
        // as selected; a number with no channel leaves the selection null.
        currentContentIndex = value;
        ThumbnailCommand item = (ThumbnailCommand)content[value];
        _currentSelectedChannel = GetChannel(Convert.ToInt32(item.Number), ChannelDirection.Neutral);
      }
    }

    public IList Content
    {
      get
      {
        return content;
      }
      set
      {
        if (content != value)
        {
          content = value;
          FirePropertyChanged("Content");
        }
      }
    }

    private System.Data.DataSet GetFavoritesFile()
    {
      DataSet dataSet = new DataSet();
      try
      {
        dataSet = Utilities.GetDataFile("tbl_Favorites.xml");
      }
      catch 
      {
        // Any failure to read the file, not only its absence, leads here: File.Create overwrites
        // an existing file with the embedded default text, written as ASCII bytes, which is then
        // read again.
        FileStream file = File.Create(Utilities.GetDataDirectory() + "tbl_Favorites.xml");
        byte[] bytes = new System.Text.ASCIIEncoding().GetBytes(Resources.tbl_Favorites);
        file.Write(bytes, 0, bytes.Length);
        
        file.Close();
        file.Dispose();
        dataSet = Utilities.GetDataFile("tbl_Favorites.xml");

      }
      return dataSet;
    }

    /// <summary>
    /// Rebuilds _favorites from scratch, from the local file for a guest or from the signed-in
    /// user's Favorites string, then sets Favorite on each listed channel that exists. Numbers with
    /// no channel stay in the list, since the exception from First is swallowed.
    /// </summary>
    public void LoadFavorites()
    {
      _favorites = new List<int>();
      
      if (_currentUser == null)
      {
        DataSet favorites = GetFavoritesFile();
        foreach (DataRow row in favorites.Tables["tbl_Favorites"].Rows)
        {
          // A value that is not a whole number makes Convert.ToInt32 throw out of LoadFavorites.
          int number = Convert.ToInt32(row["Favorite"].ToString());
          _favorites.Add(number);
        }
      }
      else
      {
        // The signed-in favourites string is split on '|'. Empty parts are no channel, so a user
        // with no favourites has none.
        string[] favorites = _currentUser.Favorites.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
        foreach (string channel in favorites)
        {
          _favorites.Add(Convert.ToInt32(channel));
        }
      }

      IEnumerable<Channel> channels = null;
      foreach (int number in _favorites)
      {
         channels = from channel in _channels where channel.Number == number orderby channel.Number ascending select channel;
        
         if (channels != null)
         {
           try
           {
             Channel channel = channels.First();
             channel.Favorite = true;
           }
           catch
           {
           }
         }
      }
    }
  }
}
