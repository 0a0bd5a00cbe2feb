/*
 * Drives the add-in end to end. Each test starts from the data directory that Host.Reset restores,
 * launches MyAddIn through Host, and acts through Application.Current and the gallery page. It
 * then checks the gallery's content and URL, the data files or the registry, or the text that the
 * page session and environment print. Expected page and dialog strings therefore follow that
 * printed format.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using Microsoft.MediaCenter.UI;
using Microsoft.Win32;
using Xunit;
using Zenvovex.mceIXNELIX.Application;
using App = Zenvovex.mceIXNELIX.Application.Application;

namespace Zenvovex.mceIXNELIX.Tests
{
    /// <summary>
    /// What the add-in does, each through MyAddIn as the host launches it.
    /// </summary>
    public class AddInTests
    {
        /// <summary>
        /// xUnit makes a new instance for every test, so each test starts with fresh data files,
        /// with no favourites or preferences files, and with the service key pointing at the data
        /// directory.
        /// </summary>
        public AddInTests()
        {
            Host.Reset();
        }

        private static string[] Names(GalleryPage gallery)
        {
            return gallery.Content.Cast<ThumbnailCommand>().Select(item => item.Name).ToArray();
        }

        private static void Choose(Choice choice, string description)
        {
            // Single throws unless exactly one option carries that description, so a misspelt
            // filter name fails the test at once.
            choice.Chosen = choice.Options.Cast<ModelItem>().Single(option => option.Description == description);
        }

        private static void Tune(GalleryPage gallery, string number)
        {
            // A typed number followed by ChangeChannel set to 0 is how the tests below tune a
            // channel by number.
            gallery.AddChannelNumber = number;
            gallery.ChangeChannel = 0;
        }

        [Fact]
        public void StartChecksVersionThenLogsInSilentlyOnlyWithRememberedToken()
        {
            // The first launch has no remembered token, so the log-in page is expected, and only
            // after the new-version dialog.
            Host.Launch();
            int dialog = Host.Printed.IndexOf("Dialog: New Version Available");
            Assert.True(dialog >= 0);
            Assert.True(Host.Printed.IndexOf("Page: LogInPage") > dialog);

            // Logging in with remember set stores the token, so the second launch must reach the
            // gallery without any log-in page.
            App.Current.LogIn("viewer@example.com", "secret1", true);
            Host.Launch();
            Assert.Contains("Page: GalleryPage (Page, Application, Profile: \"Profile : viewer@example.com\")", Host.Printed);
            Assert.DoesNotContain("LogInPage", Host.Printed);
        }

        [Fact]
        public void LogInOpensGalleryAndRemembersTokenOrSaysInvalidLogin()
        {
            Host.Launch();
            // A wrong password must show the dialog, open no gallery, and leave the stored token
            // as an empty string.
            App.Current.LogIn("viewer@example.com", "wrong", true);
            Assert.Contains("Dialog: Invalid Login", Host.Printed);
            Assert.DoesNotContain("GalleryPage", Host.Printed);
            Assert.Equal("", UserPreferences.Get().Token);

            App.Current.LogIn("viewer@example.com", "secret1", true);
            Assert.Contains("Profile: \"Profile : viewer@example.com\"", Host.Printed);
            // The stored token is the encrypted text of the email and password joined by '|'.
            Assert.Equal("viewer@example.com|secret1", EncodeHelper.Decrypt(UserPreferences.Get().Token, true));
        }

        [Fact]
        public void SkipOpensGalleryWithEveryChannelByName()
        {
            Host.Launch();
            App.Current.Skip();
            Assert.Contains("Profile: \"Profile : Not Logged In\"", Host.Printed);
            Assert.Equal(new[] { "Cine Uno", "Kids Club", "Late Night", "Musique FM", "News 24", "Noticias Ya", "Sport Live" }, Names(Host.Gallery()));
        }

        [Fact]
        public void FiltersNarrowTogetherAndComeBackInNextGallery()
        {
            Host.Launch();
            App.Current.Skip();
            GalleryPage gallery = Host.Gallery();
            // Genre News keeps News 24 and Noticias Ya, and adding Language Spanish then keeps
            // only the channel that matches both, Noticias Ya.
            Choose(gallery.GenreFilters, "News");
            Assert.Equal(new[] { "News 24", "Noticias Ya" }, Names(gallery));
            Choose(gallery.LanguageFilters, "Spanish");
            Assert.Equal(new[] { "Noticias Ya" }, Names(gallery));
            Assert.Equal("Channel listings by Genre: News;   Language: Spanish;   Country: All;", gallery.CurrentFiltersText);

            // A new gallery must restore both filter choices and the narrowed list, so the choices
            // outlive the gallery that made them.
            App.Current.Skip();
            gallery = Host.Gallery();
            Assert.Equal("Channel listings by Genre: News;   Language: Spanish;   Country: All;", gallery.CurrentFiltersText);
            Assert.Equal(new[] { "Noticias Ya" }, Names(gallery));
        }

        [Fact]
        public void FavouritesSignedOutAreKeptInFavoritesFile()
        {
            Host.Launch();
            App.Current.Skip();
            GalleryPage gallery = Host.Gallery();
            // With nobody signed in, the channel playing since start-up is added. Its single row
            // in tbl_Favorites must hold 1 in Favorite, and the favourites view then lists only
            // News 24.
            gallery.FavoritesChanged();
            Assert.Equal("Added to Favorites", gallery.FavoritesChangedMessage);
            DataTable favorites = Utilities.GetDataFile("tbl_Favorites.xml").Tables["tbl_Favorites"];
            Assert.Equal("1", favorites.Rows.Cast<DataRow>().Single()["Favorite"].ToString());

            gallery.FavoritesActive = true;
            Assert.Equal(new[] { "News 24" }, Names(gallery));
            Assert.Equal("Channel Listings by Favorites", gallery.CurrentFiltersText);
            gallery.FavoritesChanged();
            Assert.Equal("Removed from Favorites", gallery.FavoritesChangedMessage);
            Assert.Empty(gallery.Content);
        }

        [Fact]
        public void FavouritesSignedInReachServiceAndComeBackWithUser()
        {
            Host.Launch();
            App.Current.LogIn("family@example.com", "secret2", false);
            GalleryPage gallery = Host.Gallery();
            // When signed in, the favourite goes to the web service, so logging in again must
            // bring it back with the user.
            gallery.FavoritesChanged();
            Assert.Equal("Added to Favorites", gallery.FavoritesChangedMessage);

            App.Current.LogIn("family@example.com", "secret2", false);
            gallery = Host.Gallery();
            gallery.FavoritesActive = true;
            // Sport Live is expected as well, so the service's data for this user already lists
            // it.
            Assert.Equal(new[] { "News 24", "Sport Live" }, Names(gallery));
            gallery.FavoritesChanged();
            Assert.Equal("Removed from Favorites", gallery.FavoritesChangedMessage);

            App.Current.LogIn("newbie@example.com", "secret3", false);
            Assert.Equal("newbie@example.com", Host.Gallery().CurrentUser.EmailAddress);
        }

        [Fact]
        public void TuningByNumberBackUpDownAndItem()
        {
            Host.Launch();
            App.Current.Skip();
            GalleryPage gallery = Host.Gallery();
            Assert.Equal("http://www.streamhost.example/streams.aspx?channel=1", gallery.Url);
            // The expected URLs trace each step: typed 9 tunes 9, typed 2 leaves 9 playing, and 0
            // again returns to 1. Then 1 steps up from 1 to 3 to 4, passing over 2, which has no
            // channel, and 2 steps down from 4 to 3.
            Tune(gallery, "9");
            Assert.EndsWith("channel=9", gallery.Url);
            Tune(gallery, "2");
            Assert.EndsWith("channel=9", gallery.Url);
            gallery.ChangeChannel = 0;
            Assert.EndsWith("channel=1", gallery.Url);
            gallery.ChangeChannel = 1;
            Assert.EndsWith("channel=3", gallery.Url);
            gallery.ChangeChannel = 1;
            Assert.EndsWith("channel=4", gallery.Url);
            gallery.ChangeChannel = 2;
            Assert.EndsWith("channel=3", gallery.Url);

            int index = Array.IndexOf(Names(gallery), "Kids Club");
            ((ThumbnailCommand)gallery.Content[index]).Invoke();
            Assert.EndsWith("channel=7", gallery.Url);
            gallery.CurrentContentIndex = index;
            Assert.Equal("Kids Club", gallery.CurrentSelectedChannel.Name);
        }

        [Fact]
        public void AdultChannelIsGatedBySignInAndAllowAdult()
        {
            Host.Launch();
            App.Current.Skip();
            GalleryPage gallery = Host.Gallery();
            // Channel 15 gives three different URLs depending on who is signed in: nobody, the
            // family user, or the viewer user.
            Tune(gallery, "15");
            Assert.Equal("http://www.streamhost.example/mustbeloggedin.asx?channel=15", gallery.Url);

            App.Current.LogIn("family@example.com", "secret2", false);
            gallery = Host.Gallery();
            Tune(gallery, "15");
            Assert.Equal("http://www.streamhost.example/adultblocked.asx?channel=15", gallery.Url);

            App.Current.LogIn("viewer@example.com", "secret1", false);
            gallery = Host.Gallery();
            Tune(gallery, "15");
            Assert.Equal("http://www.streamhost.example/streams.aspx?channel=15", gallery.Url);
        }

        [Fact]
        public void KeyboardOpensOnTextAndGoBackReturns()
        {
            Host.Launch();
            App.Current.GoToKeyboard(new EditableText(), true, false);
            Assert.Contains("Page: KeyboardPage (Model, Password, SubmitWhenDone, Application)", Host.Printed);
            // Going back must end the output with the log-in page again, because the keyboard page
            // was opened on top of it.
            App.Current.GoBack();
            Assert.EndsWith("Page: LogInPage (Application)" + Environment.NewLine, Host.Printed);
        }

        [Fact]
        public void SetupReadsInstalledVersionFromRegisteredServiceFile()
        {
            Host.Register(typeof(AddInTests).Assembly.Location);
            Assert.Equal(new Version(1, 0, 0, 7), Setup.Program.GetInstalledVersion());
            Registry.LocalMachine.DeleteSubKeyTree(Host.ServiceKey);
            Assert.Null(Setup.Program.GetInstalledVersion());
        }
    }
}
