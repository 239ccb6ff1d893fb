using System.Windows.Forms;

namespace DRAREREX.Framework.UI.WinFormControls.CustomPropertyGrid
{
    /// <summary>
    /// The property grid under the configuration dialogs' property panes: double-buffered, so that
    /// scrolling does not flicker.
    /// </summary>
    public class PropertyGridWithCustomScrollBar : PropertyGrid
    {
        public PropertyGridWithCustomScrollBar()
        {
            DoubleBuffered = true;
        }
    }
}
