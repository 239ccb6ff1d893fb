using System.ComponentModel;
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.WinFormControls.DataGridViewControls
{
    /// <summary>
    /// The configuration dialogs' data grid: double-buffered, so that scrolling and repainting its rows does not flicker.
    /// </summary>
    public class DataGridViewWithCustomScrollBar : DataGridView
    {
        public DataGridViewWithCustomScrollBar()
        {
            DoubleBuffered = true;
        }

        public void BeginInit() => ((ISupportInitialize)this).BeginInit();

        public void EndInit() => ((ISupportInitialize)this).EndInit();
    }
}
