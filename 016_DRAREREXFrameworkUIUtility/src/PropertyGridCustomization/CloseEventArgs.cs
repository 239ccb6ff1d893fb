using System;
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.Utility.PropertyGridCustomization
{
    /// <summary>
    /// Tells how a drop-down editor form was closed.
    /// </summary>
    public class CloseEventArgs : EventArgs
    {
        public CloseEventArgs(DialogResult dialogResult)
        {
            DialogResult = dialogResult;
        }

        public DialogResult DialogResult { get; }
    }
}
