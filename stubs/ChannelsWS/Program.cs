// Stand-in for the channels web service (a server that can't be had here): a small SOAP server on
// 127.0.0.1 answering the three calls that the add-in's ChannelsWS client makes. Its version and
// users live in ChannelsWS.xml beside it, which SaveFavorites writes back.
// Usage: ChannelsWS <port> [data file]
using System;
using System.IO;
using System.Net;
using System.Security;
using System.Text;
using System.Threading;
using System.Xml;
using Zenvovex.mceIXNELIX.Application;

namespace ChannelsWS
{
    public class Program
    {
        public static void Main(string[] args)
        {
            string dataFile = args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ChannelsWS.xml");
            Start(int.Parse(args[0]), dataFile);
            Console.WriteLine("Channels web service listening on 127.0.0.1:" + args[0]);
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>
        /// Starts listening on the port and answers calls on a background thread.
        /// </summary>
        public static HttpListener Start(int port, string dataFile)
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Thread thread = new Thread(delegate()
            {
                while (listener.IsListening)
                {
                    Answer(listener.GetContext(), dataFile);
                }
            });
            thread.IsBackground = true;
            thread.Start();
            return listener;
        }

        private static void Answer(HttpListenerContext context, string dataFile)
        {
            string body;
            try
            {
                XmlDocument request = new XmlDocument();
                request.Load(context.Request.InputStream);
                XmlElement call = (XmlElement)request.SelectSingleNode("/*[local-name()='Envelope']/*[local-name()='Body']/*");
                XmlNode argument = call.SelectSingleNode("*");
                XmlDocument data = new XmlDocument();
                data.PreserveWhitespace = true;
                data.Load(dataFile);
                string result;
                switch (call.LocalName)
                {
                    case "CurrentmceIXNELIXVersion":
                        result = data.DocumentElement["Version"].InnerText;
                        break;
                    case "GetUser":
                        XmlElement user = FindUser(data, EncodeHelper.Decrypt(argument.InnerText, true).Split('|'));
                        result = user == null ? null : user.OuterXml;
                        break;
                    case "SaveFavorites":
                        string[] parts = EncodeHelper.Decrypt(argument.InnerText, true).Split('|');
                        XmlElement saver = FindUser(data, parts);
                        if (saver != null)
                        {
                            saver["Favorites"].InnerText = parts[2].Replace(',', '|');
                            data.Save(dataFile);
                        }
                        result = saver != null ? "true" : "false";
                        break;
                    // Only these three calls are answered. The other operations that the client's
                    // event argument types name, such as GetGenres or GetCountries, get a SOAP
                    // fault here, whereas the service they belong to answers them.
                    default:
                        throw new InvalidOperationException("Unknown call " + call.LocalName);
                }
                body = "<" + call.LocalName + "Response xmlns=\"http://tempuri.org/\">"
                    + (result == null ? "" : "<" + call.LocalName + "Result>" + SecurityElement.Escape(result) + "</" + call.LocalName + "Result>")
                    + "</" + call.LocalName + "Response>";
            }
            catch (Exception e)
            {
                context.Response.StatusCode = 500;
                body = "<soap:Fault><faultcode>soap:Server</faultcode><faultstring>" + SecurityElement.Escape(e.Message) + "</faultstring></soap:Fault>";
            }
            byte[] bytes = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>"
                + body + "</soap:Body></soap:Envelope>");
            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        /// <summary>
        /// The user whose email address and password are the first two parts, or null.
        /// </summary>
        private static XmlElement FindUser(XmlDocument data, string[] parts)
        {
            foreach (XmlElement user in data.DocumentElement.SelectNodes("User"))
            {
                if (parts.Length > 1 && user["EmailAddress"].InnerText == parts[0] && user["Password"].InnerText == parts[1])
                    return user;
            }
            return null;
        }
    }
}
