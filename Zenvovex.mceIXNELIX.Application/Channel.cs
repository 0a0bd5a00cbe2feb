using System;

namespace Zenvovex.mceIXNELIX.Application {
    /// <summary>
    /// One channel of the channel list; Favorite is set when the viewer has marked it.
    /// </summary>
    [Serializable]
    public class Channel {
        public int Id { get; set; }
        public int Number { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Tags { get; set; }
        public bool Favorite { get; set; }
    }
}
