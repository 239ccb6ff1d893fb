using System.Windows.Forms;

namespace DRAREREX.Framework.UI.WinFormControls.ListView
{
    /// <summary>
    /// One row panel of a VirtualListView. It hosts the Content control made for it and shows the
    /// data item at ItemIndex; the list reuses rows, marking them IsInvalid until rebound and
    /// UpdateAppearanceNeeded until laid out and painted again. A visible item header makes the
    /// row ItemHeaderSize taller.
    /// </summary>
    public class VirtualListViewItem : Panel
    {
        private Control _content;

        public VirtualListViewItem()
        {
            ItemIndex = -1;
            DoubleBuffered = true;
        }

        public int ItemIndex { get; private set; }

        public bool IsInvalid { get; set; }

        public bool UpdateAppearanceNeeded { get; set; }

        public bool ItemHeaderVisible { get; set; }

        public int ItemHeaderSize { get; set; }

        public Control Content
        {
            get => _content;
            set
            {
                if (_content == value)
                {
                    return;
                }
                if (_content != null)
                {
                    Controls.Remove(_content);
                }
                _content = value;
                if (_content != null)
                {
                    Controls.Add(_content);
                }
            }
        }

        public void SetItemIndex(int index)
        {
            ItemIndex = index;
        }
    }
}
