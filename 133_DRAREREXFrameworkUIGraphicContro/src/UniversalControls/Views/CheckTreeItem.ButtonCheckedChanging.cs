using System.ComponentModel;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Views
{
    public partial class CheckTreeItem
    {
        /// <summary>
        /// The check box's CheckedChanging (the older tree list, ItemList, asks the row for it); a
        /// subscriber may cancel the change. The check box exists once InitLayout has run.
        /// </summary>
        public event DataEventHandler<(bool bNewValue, CancelEventArgs cancelEventArgs)> ButtonCheckedChanging
        {
            add { CheckButton.CheckedChanging += value; }
            remove { CheckButton.CheckedChanging -= value; }
        }
    }
}
