using System.Collections.Generic;
using Microsoft.MediaCenter.Hosting;

namespace Zenvovex.mceIXNELIX.Application {
    /// <summary>
    /// The page session that holds every page the user sees while the add-in runs.
    /// </summary>
    public class MCESession : HistoryOrientedPageSession {
        /// <summary>
        /// Open a page, as GoToPage does.
        /// </summary>
        /// <param name="source">resx:// address of the page</param>
        /// <param name="properties">objects the page is to see, by property name</param>
        public void LoadPage(string source, Dictionary<string, object> properties) {
            GoToPage(source, properties);
        }
    }
}
