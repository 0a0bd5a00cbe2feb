using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Threading;
using Microsoft.MediaCenter.Hosting;
using Microsoft.Win32;
using Xunit;
using Zenvovex.mceIXNELIX.Application;

// The registry key, the Application singleton and the data files are shared: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Zenvovex.mceIXNELIX.Tests
{
    /// <summary>
    /// Does the host's part for the tests: a data directory registered as the loader service's
    /// folder, the stand-in web service, and MyAddIn launched with the stand-in AddInHost.
    /// </summary>
    public static class Host
    {
        public const string ServiceKey = @"SYSTEM\CurrentControlSet\Services\Zenvovex.mceIXNELIX.LoaderService";
        private const string UrlSetting = "Zenvovex_mceIXNELIX_Application_ChannelsWS_ChannelsWS";
        public static readonly string DataDirectory = Path.Combine(Path.GetTempPath(), "mceIXNELIX-tests") + Path.DirectorySeparatorChar;
        private static StringWriter printed = new StringWriter();

        static Host()
        {
            Directory.CreateDirectory(DataDirectory);
            // Mono's settings provider reads only the entry assembly's config, which a test host
            // lacks, so the tests' config value is handed on to the add-in's settings here.
            ClientSettingsSection section = (ClientSettingsSection)ConfigurationManager.GetSection("applicationSettings/Zenvovex.mceIXNELIX.Application.Properties.Settings");
            string url = section.Settings.Get(UrlSetting).Value.ValueXml.InnerText;
            ApplicationSettingsBase settings = (ApplicationSettingsBase)typeof(MyAddIn).Assembly
                .GetType("Zenvovex.mceIXNELIX.Application.Properties.Settings").GetProperty("Default").GetValue(null, null);
            settings[UrlSetting] = url;
            ChannelsWS.Program.Start(new Uri(url).Port, DataDirectory + "ChannelsWS.xml");
        }

        public static string Printed
        {
            get { return printed.ToString(); }
        }

        public static void Register(string imagePath)
        {
            using (RegistryKey service = Registry.LocalMachine.CreateSubKey(ServiceKey))
            {
                service.SetValue("ImagePath", imagePath);
            }
        }

        /// <summary>
        /// A fresh data directory: the shipped data files and the web service's users; no
        /// favourites or preferences files.
        /// </summary>
        public static void Reset()
        {
            foreach (string file in Directory.GetFiles(DataDirectory))
                File.Delete(file);
            foreach (string file in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.xml"))
            {
                string name = Path.GetFileName(file);
                if (name.StartsWith("tbl_") || name == "ChannelsWS.xml")
                    File.Copy(file, DataDirectory + name);
            }
            Register(DataDirectory + "Zenvovex.mceIXNELIX.LoaderService.exe");
        }

        /// <summary>
        /// MyAddIn created, initialized and launched as Media Center does; what the stand-ins
        /// print from here on is in Printed.
        /// </summary>
        public static void Launch()
        {
            printed = new StringWriter();
            Console.SetOut(printed);
            MyAddIn addIn = new MyAddIn();
            addIn.Initialize(new Dictionary<string, object>(), new Dictionary<string, object>());
            addIn.Launch(new AddInHost());
        }

        /// <summary>
        /// The gallery once its start-up has tuned channel 1 and shown the menu.
        /// </summary>
        public static GalleryPage Gallery()
        {
            GalleryPage gallery = Application.Application.Current.GalleryPage;
            for (int i = 0; i < 100 && !gallery.ShowMenu; i++)
                Thread.Sleep(50);
            Assert.True(gallery.ShowMenu);
            return gallery;
        }
    }
}
