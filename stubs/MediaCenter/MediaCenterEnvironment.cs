// Stand-in for the Windows Media Center SDK (Microsoft.MediaCenter): the host program is not
// rebuilt; only the types and members that the add-in calls are here.
using System;
using System.Collections;

namespace Microsoft.MediaCenter
{
    public enum DialogButtons
    {
        Ok = 1
    }

    public enum DialogResult
    {
        Ok
    }

    public delegate void DialogClosedCallback(DialogResult dialogResult);

    public class MediaCenterEnvironment
    {
        /// <summary>
        /// Shows a dialog: here its caption and text are printed.
        /// </summary>
        public void Dialog(string text, string caption, IEnumerable buttons, int timeout, bool isModal, string imagePath, DialogClosedCallback callback)
        {
            Console.WriteLine("Dialog: " + caption + ": " + text);
        }
    }
}
