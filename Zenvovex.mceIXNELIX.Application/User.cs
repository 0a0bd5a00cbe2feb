using System;

namespace Zenvovex.mceIXNELIX.Application {
    /// <summary>
    /// A signed-in viewer as the web service returns it. Favorites holds channel numbers
    /// separated by '|'.
    /// </summary>
    [Serializable]
    public class User {
        public string EmailAddress { get; set; }
        public string Password { get; set; }
        public bool AllowAdult { get; set; }
        public string Favorites { get; set; }

        /// <summary>
        /// Method to return the user object from XML.
        /// </summary>
        /// <param name="xml">the xml string</param>
        /// <returns>a user object</returns>
        public static User FromXml(string xml) {
            return (User)SerializationUtilities.Deserialize(xml, typeof(User));
        }
    }
}
