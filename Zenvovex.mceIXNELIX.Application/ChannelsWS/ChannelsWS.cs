/*
 * SOAP client for the channels web service: each method passes its arguments to
 * SoapHttpClientProtocol.Invoke under the operation name that its attribute gives, then casts the
 * first value returned to its own return type. The service address is copied from the application
 * settings when a client is made, so a later change to that setting reaches only clients made
 * after it.
 */
namespace Zenvovex.mceIXNELIX.Application.ChannelsWS
{
    /// <summary>
    /// Client of the channels web service, in the form the web reference generator writes.
    /// </summary>
    [System.Web.Services.WebServiceBindingAttribute(Name = "ChannelsWSSoap", Namespace = "http://tempuri.org/")]
    public partial class ChannelsWS : System.Web.Services.Protocols.SoapHttpClientProtocol
    {
        public ChannelsWS()
        {
            this.Url = global::Zenvovex.mceIXNELIX.Application.Properties.Settings.Default.Zenvovex_mceIXNELIX_Application_ChannelsWS_ChannelsWS;
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/CurrentmceIXNELIXVersion")]
        public string CurrentmceIXNELIXVersion()
        {
            object[] results = this.Invoke("CurrentmceIXNELIXVersion", new object[0]);
            return ((string)(results[0]));
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetUser")]
        public string GetUser(string token)
        {
            object[] results = this.Invoke("GetUser", new object[] { token });
            // When the reply carries no result element, as the service under stubs sends for an
            // unknown email and password, this cast gives null, so callers must handle a null user
            // text.
            return ((string)(results[0]));
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/SaveFavorites")]
        public bool SaveFavorites(string favorites)
        {
            object[] results = this.Invoke("SaveFavorites", new object[] { favorites });
            return ((bool)(results[0]));
        }
    }

    public partial class CurrentmceIXNELIXVersionCompletedEventArgs : System.EventArgs { }

    public partial class GetAllChannelNoUrlsIncludeSchemaCompletedEventArgs : System.EventArgs { }

    public partial class GetCountriesCompletedEventArgs : System.EventArgs { }

    public partial class GetGenresCompletedEventArgs : System.EventArgs { }

    public partial class GetLanguagesCompletedEventArgs : System.EventArgs { }

    public partial class GetUserCompletedEventArgs : System.EventArgs { }

    public partial class LastChannelUpdatedTicksCompletedEventArgs : System.EventArgs { }

    public partial class SaveFavoritesCompletedEventArgs : System.EventArgs { }
}
