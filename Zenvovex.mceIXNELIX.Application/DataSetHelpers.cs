using Microsoft.MediaCenter.UI;

namespace Zenvovex.mceIXNELIX.Application.DataSetHelpers {
    /// <summary>
    /// One choice of a gallery filter; its Description is the name shown and matched.
    /// </summary>
    public class Filter : ModelItem {
        public Filter(IModelItemOwner owner, string description) : base(owner, description) {
        }
    }

    /// <summary>
    /// One channel of the gallery's Content.
    /// </summary>
    public class GalleryItem : ThumbnailCommand {
        public int Id { get; set; }
    }
}
