/*
 * Tests of the add-in's rules, driven through the Host harness: each test starts from a reset
 * host, launches the application or calls its classes directly, then checks printed output, data
 * files or gallery state.
 */
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;
using Zenvovex.mceIXNELIX.Application;
using App = Zenvovex.mceIXNELIX.Application.Application;

namespace Zenvovex.mceIXNELIX.Tests
{
    /// <summary>
    /// The rules that the add-in rests on, where AddInTests do not already reach them.
    /// </summary>
    public class RuleTests
    {
        public RuleTests()
        {
            // xUnit builds a new instance for every test, so this reset runs before each one.
            Host.Reset();
        }

        [Fact]
        public void NoVersionDialogWhenServiceVersionIsNotNewer()
        {
            string data = Host.DataDirectory + "ChannelsWS.xml";
            File.WriteAllText(data, File.ReadAllText(data).Replace("<Version>1.1.0.0</Version>", "<Version>1.0.0.0</Version>"));
            Host.Launch();
            Assert.DoesNotContain("Dialog", Host.Printed);
            Assert.Contains("Page: LogInPage", Host.Printed);
        }

        [Fact]
        public void ChannelDataIsTransformedAndDeserialized()
        {
            Channels channels = Channels.GetAllChannels();
            Assert.Equal(new[] { 1, 3, 4, 7, 9, 12, 15 }, channels.Select(channel => channel.Number));
            Channel adult = channels.Single(channel => channel.Number == 15);
            // Channel number 15 carries Id 7, so Id and Number are separate values.
            Assert.Equal(7, adult.Id);
            Assert.Equal("Late Night", adult.Name);
            Assert.Equal("Films for adults", adult.Description);
            Assert.Contains("xxxadult", adult.Tags);
        }

        [Fact]
        public void MissingOrUnreadableDefaultFilesAreRecreated()
        {
            Host.Launch();
            Assert.True(File.Exists(Host.DataDirectory + "tbl_UserPreferences.xml"));
            Assert.Equal("", UserPreferences.Get().Token);
            App.Current.Skip();
            Assert.True(File.Exists(Host.DataDirectory + "tbl_Favorites.xml"));

            // Corrupts the favorites file; the next Skip must still leave a readable, empty table.
            File.WriteAllText(Host.DataDirectory + "tbl_Favorites.xml", "not xml");
            App.Current.Skip();
            Assert.Empty(Utilities.GetDataFile("tbl_Favorites.xml").Tables["tbl_Favorites"].Rows);
        }

        [Fact]
        public void TypedNumberKeepsFourDigitsClearsAfterFiveSecondsAndStepsStopAtEnds()
        {
            Host.Launch();
            App.Current.Skip();
            GalleryPage gallery = Host.Gallery();
            // Five digits are typed, but only the first four are expected to remain.
            foreach (string digit in new[] { "1", "2", "3", "4", "5" })
                gallery.AddChannelNumber = digit;
            Assert.Equal("1234", gallery.SelectionChannelNumber);
            // Waits six seconds, longer than the five-second clearing period in the test's name.
            Thread.Sleep(6000);
            Assert.Equal("", gallery.SelectionChannelNumber);

            gallery.AddChannelNumber = "3";
            gallery.ChangeChannel = 2;
            Assert.EndsWith("channel=1", gallery.Url);
            // Repeating the same step leaves the URL on channel 1.
            gallery.ChangeChannel = 2;
            Assert.EndsWith("channel=1", gallery.Url);
            gallery.AddChannelNumber = "15";
            gallery.ChangeChannel = 0;
            gallery.ChangeChannel = 1;
            // After typing 15, the two steps are expected to end on channel 15.
            Assert.EndsWith("channel=15", gallery.Url);
        }
    }
}
