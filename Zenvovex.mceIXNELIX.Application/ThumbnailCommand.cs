using System;
using Microsoft.MediaCenter.UI;
namespace Zenvovex.mceIXNELIX.Application {
 /// <summary>
 /// Each property raises a change notice only when its value really changes. Setting the same value
 /// again does not refresh bound UI.
 /// </summary>
 public class ThumbnailCommand : Command {
  private String _name;
  private String _number;
  private Boolean _favorite;
  private String _tags;
  public ThumbnailCommand() { }
  /// <summary>
  /// The owner goes to the base Command, which ties this item's lifetime to that owner.
  /// </summary>
  public ThumbnailCommand(IModelItemOwner owner) : base(owner) { }
  /// <summary>
  /// Sets and gets channel name.
  /// </summary>
  public String Name {
   get { return _name; }
   set {
    // Strings are compared by content here, so an equal but separate string raises no notice.
    if (_name != value) {
     _name = value;
     FirePropertyChanged("Name");
    }
   }
  }
  /// <summary>
  /// Sets and gets channel tags.
  /// </summary>
  public String Tags {
   get { return _tags; }
   set {
    if (_tags != value) {
     _tags = value;
     FirePropertyChanged("Tags");
    }
   }
  }
  /// <summary>
  /// Sets and gets channel number.
  /// </summary>
  public String Number {
   get { return _number; }
   set {
    if (_number != value) {
     _number = value;
     FirePropertyChanged("Number");
    }
   }
  }
  /// <summary>
  /// Sets and gets channel favorite state.
  /// </summary>
  public Boolean Favorite {
   get { return _favorite; }
   set {
    if (_favorite != value) {
     _favorite = value;
     FirePropertyChanged("Favorite");
    }
   }
  }
 }
}
