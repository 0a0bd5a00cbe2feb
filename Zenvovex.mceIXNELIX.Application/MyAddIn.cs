using Microsoft.MediaCenter.Hosting;
using Microsoft.MediaCenter.UI;
using System.Collections.Generic;

namespace Zenvovex.mceIXNELIX.Application {
    /// <summary>
    /// A class that is referenced by the manifest.xml file as a pointer to the
    /// AddInHost, which calls the Initialize, Uninitialize, and Launch methods.
    /// </summary>
    public class MyAddIn : IAddInModule, IAddInEntryPoint {

        /// <summary>
        /// The MCESession encapsulats all the individual pages that the user
        /// sees while this application is running.
        /// </summary>
        private static MCESession s_session = null;

        #region IAddIn Members

        /// <summary>
        /// Add-ins will receive a call to their Initialize method immediately
        /// after being constructed.
        /// </summary>
        /// <param name="appInfo">has info about the add-in's application from the manifest</param>
        /// <param name="entryPointInfo">has info about the add-in's entry point from the manifest</param>
        public void Initialize(Dictionary<string, object> appInfo, Dictionary<string, object> entryPointInfo) {
        }

        /// <summary>
        /// Called by the AddInHost at termination.
        /// </summary>
        public void Uninitialize() {
        }

        #endregion IAddIn Members

        #region IAddInEntryPoint Members

        /// <summary>
        /// The first method of this class called by AddInHost. The call to this
        /// method comes on the UI thread.
        /// </summary>
        /// <param name="host">AddInHost</param>
        public void Launch(AddInHost host) {
            // Each Launch replaces the static session, so only the latest session is kept here.
            s_session = new MCESession();
            // The application object is built from this session and the host, and these are what
            // the start page and later pages run in.
            Application App = new Application(s_session, host);
            // Navigation starts only after the session and application exist, so the start page
            // can use both.
            App.GoToStartPage();
        }
        #endregion IAddInEntryPoint Members
    }
}
