using Zenvovex.mceIXNELIX.Application.ChannelsWS;
using Microsoft.MediaCenter.Hosting;
using Microsoft.MediaCenter.UI;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Zenvovex.mceIXNELIX.Application {
    /// <summary>
    /// The single-instance Application object
    /// </summary>
    public class Application : ModelItem {
        static Application singleApplicationInstance;
        private AddInHost host;
        private MCESession session;
        private GalleryPage _galleryPage;
        private UserPreferences _userPreferences;

        #region constructors
        /// <summary>
        /// construct an Application object
        /// </summary>
        public Application() : this(null, null) {
            _userPreferences = new UserPreferences();
        }

        /// <summary>
        /// construct an Application object with a MCESession
        /// </summary>
        /// <param name="session">MCESession for interacting with the MediaCenter environment</param>
        /// <param name="host">AddInHost for interacting with MediaCenter</param>
        public Application(MCESession session, AddInHost host) {
            this.session = session;
            this.host = host;
            singleApplicationInstance = this;
            _userPreferences = new UserPreferences();
        }
        #endregion

        #region properties

        /// <summary>
        /// Return the GalleryPage
        /// </summary>
        public GalleryPage GalleryPage {
            get { return _galleryPage; }
        }

        /// <summary>
        /// Return the Media Center environment object.
        /// </summary>
        public Microsoft.MediaCenter.MediaCenterEnvironment MediaCenterEnvironment {
            get {
                if (host == null) return null;
                return host.MediaCenterEnvironment;
            }
        }

        /// <summary>
        /// Return the current app instance.
        /// </summary>
        public static Application Current {
            get { return Application.singleApplicationInstance; }
        }

        #endregion

        #region UI methods

        /// <summary>
        /// A convenience method to show a modal dialog box using the MediaCenter.Dialog() method.
        /// </summary>
        /// <param name="text">Message of the display box</param>
        /// <param name="caption">Title of the display box</param>
        public void MessageBox(string text, string caption) {
            MessageBox(text, caption, 30, true);
        }

        /// <summary>
        /// A convenience method to show a modal dialog box using the MediaCenter.Dialog() method.
        /// </summary>
        /// <param name="text">Message of the display box</param>
        /// <param name="caption">Title of the display box</param>
        /// <param name="timeout">How long in seconds till the dialog is dismissed</param>
        /// <param name="modal">Whether to wait until the dialog is dismissed</param>
        public void MessageBox(string text, string caption, int timeout, bool modal) {
            if (MediaCenterEnvironment == null) {
                System.Diagnostics.Debug.WriteLine(String.Format("Dialog {0}: {1}", caption, text));
                return;
            }

            MediaCenterEnvironment.Dialog(
              text,                     // language specific resource string
              caption,                  // language sepecific string for dialog caption
              new object[] { Microsoft.MediaCenter.DialogButtons.Ok },      // OK button
              timeout,                  // timeout in seconds
              modal,                    // whether to wait until the dialog is dismissed
              null,                     // no dialog image
              delegate(Microsoft.MediaCenter.DialogResult dialogResult) {
              });
        }

        /// <summary>
        /// Check for a newer version, then go to the login page.
        /// </summary>
        public void GoToStartPage() {

            // Check updated version
            ChannelsWS.ChannelsWS ws = new ChannelsWS.ChannelsWS();
            ws.Timeout = 1000;
            try
            {
                Version WebVersion = new Version(ws.CurrentmceIXNELIXVersion());
                Version LocalVersion = Assembly.GetExecutingAssembly().GetName().Version;
                if (LocalVersion < WebVersion)
                {
                    MessageBox("A newer version of mceIXNELIX is available. Please visit http://tvportal.example for the latest.", "New Version Available");
                }
            }
            catch
            { }
            ws.Dispose();

            Application.Current.GoToLoginPage();
        }

        public void GoToGallery(string profile) {
            if (_galleryPage == null)
                throw new ArgumentNullException("page", "Must specify the model for the gallery page");

            if (session == null) {
                System.Diagnostics.Debug.WriteLine("GoToGallery: " + _galleryPage.Description);
                return;
            }

            // Create a dictionary with the objects that we would like the script/page to see
            Dictionary<string, object> pageDictionary = new Dictionary<string, object>();
            pageDictionary["Page"] = _galleryPage;

            pageDictionary["Application"] = this;
            pageDictionary["Profile"] = profile;
            session.LoadPage(
                "resx://Zenvovex.mceIXNELIX.Application/Zenvovex.mceIXNELIX.Application.Resources/GalleryPage",
                pageDictionary
            );
        }

        /// <summary>
        /// Navigate to the LogIn Page
        /// </summary>
        public void GoToLoginPage() {

            if (session == null) {
                System.Diagnostics.Debug.WriteLine("GoToLoginPage: ");
                return;
            }

            string UserXml = null;

            // Retrieve last login and attempt silent login
            _userPreferences = UserPreferences.Get();

            if (_userPreferences.Token.Length > 0) {
                // Test Creds
                UserXml = ValidateLogin(_userPreferences.Token);
            }

            if (UserXml != null) {
                // Go to Gallery
                _galleryPage = new GalleryPage(User.FromXml(UserXml));
                Application.Current.GoToGallery("Profile : " + _galleryPage.CurrentUser.EmailAddress);
            } else {
                // Prompt Login window.
                Dictionary<string, object> loginDictionary = new Dictionary<string, object>();
                loginDictionary["Application"] = this;
                session.GoToPage("resx://Zenvovex.mceIXNELIX.Application/Zenvovex.mceIXNELIX.Application.Resources/LogInPage", loginDictionary);
            }
        }


        /// <summary>
        /// Go back a page (to the previous page)
        /// </summary>
        public void GoBack() {
            if (this.session == null) {
                System.Diagnostics.Debug.WriteLine("GoBack");
                return;
            }
            this.session.BackPage();
        }

        /// <summary>
        /// Return the path to the Dialog Icon.
        /// </summary>
        private string DialogIconImagePath {
            get { return "resx://Zenvovex.mceIXNELIX.Application/Zenvovex.mceIXNELIX.Application.Resources/Logo"; }
        }

        /// <summary>
        /// A convenience method to go to the keyboard page with the preset model.
        /// </summary>
        /// <param name="text">EditableText that will be changed by the keyboard</param>
        public void GoToKeyboard(EditableText text, bool password, bool submitWhenDone) {
            if (this.session == null) {
                System.Diagnostics.Debug.WriteLine("GoToKeyboard: " + (password ? "********" : text.Value));
                return;
            }
            Dictionary<string, object> keyboardDictionary = new Dictionary<string, object>();
            keyboardDictionary["Model"] = text;
            keyboardDictionary["Password"] = password;
            keyboardDictionary["SubmitWhenDone"] = submitWhenDone;
            keyboardDictionary["Application"] = this;
            session.GoToPage("resx://Zenvovex.mceIXNELIX.Application/Zenvovex.mceIXNELIX.Application.Resources/KeyboardPage", keyboardDictionary);
        }

        #endregion UI methods

        #region data access

        /// <summary>
        /// Log In with Email & Password
        /// </summary>
        /// <param name="username">Email address for the given login submitted by LogInPage</param>
        /// <param name="password">Password for the given login submitted by LogInPage</param>
        /// <param name="rememberPassword">If login is valid and rememberPassword is checked then save preference</param>
        public void LogIn(string username, string password, bool rememberPassword) {
            string token = username + "|" + password;
            string encryptedToken = EncodeHelper.Encrypt(token, true);
            string oUserXml = ValidateLogin(encryptedToken);

            if (oUserXml != null) {
                if (rememberPassword) {
                    _userPreferences.Token = encryptedToken;
                    _userPreferences.Save();
                }
                // Go to Gallery
                _galleryPage = new GalleryPage(User.FromXml(oUserXml));
                Application.Current.GoToGallery("Profile : " + _galleryPage.CurrentUser.EmailAddress);
            }
            else
            {
                MessageBox("Email address could not be found or password is incorrect.", "Invalid Login");
            }
        }

        /// <summary>
        /// Validate login and password.
        /// </summary>
        /// <param name="token">Encrypted login token</param>
        /// <returns>the user's XML, or null when the login is not valid or the service cannot be reached</returns>
        private string ValidateLogin(string token) {
            ChannelsWS.ChannelsWS ws = new ChannelsWS.ChannelsWS();
            string oUserXml = null;
            try {
                oUserXml = ws.GetUser(token);
            } catch {
            }
            ws.Dispose();
            return oUserXml;
        }

        /// <summary>
        /// Navigate to the Gallery page without going to login page.
        /// </summary>
        public void Skip() {
            _galleryPage = new GalleryPage(null);
            Application.Current.GoToGallery("Profile : Not Logged In");
        }

        #endregion data access
    }
}
