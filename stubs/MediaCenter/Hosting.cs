// Stand-in for the Windows Media Center SDK (Microsoft.MediaCenter.Hosting): the host program is
// not rebuilt; only the types and members that the add-in calls are here.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Resources;

namespace Microsoft.MediaCenter.Hosting
{
    public interface IAddInModule
    {
        void Initialize(Dictionary<string, object> appInfo, Dictionary<string, object> entryPointInfo);
        void Uninitialize();
    }

    public interface IAddInEntryPoint
    {
        void Launch(AddInHost host);
    }

    /// <summary>
    /// What the host hands an add-in at Launch.
    /// </summary>
    public class AddInHost
    {
        private readonly MediaCenterEnvironment mediaCenterEnvironment = new MediaCenterEnvironment();

        public MediaCenterEnvironment MediaCenterEnvironment
        {
            get { return mediaCenterEnvironment; }
        }
    }

    /// <summary>
    /// Opens pages by resx://Assembly/BaseName/Name address and keeps the history that BackPage
    /// steps back through. Pages are not rendered: the page's name and the names of the properties
    /// handed to it (with the text of string properties) are printed.
    /// </summary>
    public class HistoryOrientedPageSession
    {
        private readonly Stack<KeyValuePair<string, IDictionary<string, object>>> history =
            new Stack<KeyValuePair<string, IDictionary<string, object>>>();

        public void GoToPage(string source, IDictionary<string, object> uiProperties)
        {
            Show(source, uiProperties);
            history.Push(new KeyValuePair<string, IDictionary<string, object>>(source, uiProperties));
        }

        public void BackPage()
        {
            if (history.Count < 2)
                return;
            history.Pop();
            Show(history.Peek().Key, history.Peek().Value);
        }

        private static void Show(string source, IDictionary<string, object> uiProperties)
        {
            const string scheme = "resx://";
            string[] parts = source.StartsWith(scheme) ? source.Substring(scheme.Length).Split('/') : new string[0];
            if (parts.Length != 3)
                throw new ArgumentException("Not a resx://Assembly/BaseName/Name address: " + source, "source");
            Assembly assembly = Assembly.Load(parts[0]);
            if (new ResourceManager(parts[1], assembly).GetObject(parts[2]) == null)
                throw new MissingManifestResourceException("No resource " + parts[2] + " in " + parts[1]);
            List<string> names = new List<string>();
            foreach (KeyValuePair<string, object> property in uiProperties)
                names.Add(property.Value is string ? property.Key + ": \"" + property.Value + "\"" : property.Key);
            Console.WriteLine("Page: " + parts[2] + " (" + string.Join(", ", names) + ")");
        }
    }
}
