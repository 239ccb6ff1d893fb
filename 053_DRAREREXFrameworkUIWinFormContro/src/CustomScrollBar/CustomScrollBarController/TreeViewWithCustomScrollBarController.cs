/*
 * Mirrors a TreeView's native Win32 vertical scroll state onto a CustomScrollBar and scrolls the
 * tree when the custom bar moves. UpdateScrollbar reads SCROLLINFO and copies range and position.
 * It shows the custom bar only while the native bar is visible, and places it at the tree's right
 * edge below stacked sibling controls. It runs once from the constructor and again on wheel,
 * resize, expand and collapse. A Scroll on the custom bar sets the native position, posts
 * WM_VSCROLL and then refreshes.
 */
using DRAREREX.Framework.Utility;
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.WinFormControls.CustomScrollBar.CustomScrollBarController
{
    public class TreeViewWithCustomScrollBarController : BaseCustomScrollBarController<TreeView>
    {
        private const int SIZE_ADJUSTMENT = 11;
        private const int SB_VERT = 1;
        private const int SIF_RANGE = 1;
        private const int SIF_POS = 0x4;
        private const int SIF_PAGE = 0x2;
        private const int SIF_TRACKPOS = 16;
        /// <summary>
        /// Requests range, position, page and track position together (1 | 4 | 2 | 16 = 23).
        /// </summary>
        private const int SIF_ALL = SIF_RANGE | SIF_POS | SIF_PAGE | SIF_TRACKPOS;
        private const int WM_VSCROLL = 277;
        private const int SB_THUMBPOSITION = 4;
        private const uint OBJID_VSCROLL = 0xFFFFFFFB;
        private const int STATE_SYSTEM_INVISIBLE = 0x00008000;
        /// <summary>
        /// Save the vertical scrollbar information.
        /// </summary>
        private SCROLLINFO _vScrollbar;


        [DllImport("user32.dll", SetLastError = true)]
        static extern bool GetScrollInfo(IntPtr hwnd, int nBar, ref SCROLLINFO lpsi);

        [DllImport("user32.dll", SetLastError = true)]
        static extern bool GetScrollBarInfo(IntPtr hwnd, uint idObject, ref SCROLLBARINFO psbi);

        [DllImport("user32.dll", SetLastError = true)]
        static extern bool SetScrollInfo(IntPtr hwnd, int nBar, ref SCROLLINFO lpsi, bool redraw);

        [DllImport("user32.dll", SetLastError = true)]
        static extern bool PostMessage(IntPtr hWnd, int Msg, IntPtr wParam, IntPtr lParam);
        public TreeViewWithCustomScrollBarController(CustomScrollBar scrollBar, TreeView treeView, bool vertical = true)
            : base(scrollBar, treeView, vertical)
        {
            // Events are wired before the first update, and that update sizes and places the bar
            // at once.
            SubscribeEvents();
            UpdateScrollbar();
        }

        /// <summary>
        /// The mouse wheel is supposed to trigger a VScroll event, but it doesn't...
        /// </summary>
        protected sealed override void SubscribeEvents()
        {
            Control.MouseWheel += (s, e) => UpdateScrollbar();
            Control.Resize += (s, e) => UpdateScrollbar();
            Control.AfterExpand += (s, e) => UpdateScrollbar();
            Control.AfterCollapse += (s, e) => UpdateScrollbar();
            ScrollBar.Scroll += scrollBar_Scroll;
        }

        private void scrollBar_Scroll(object sender, ScrollEventArgs e)
        {
            // The position comes from the custom bar's Value, which UpdateScrollbar took from the
            // native nPos, so both use the same units.
            setVerticalScrollPosition(Control.Handle, ScrollBar.Value);
            UpdateScrollbar();
        }

        private SCROLLINFO getVerticalScrollPosition(IntPtr handle)
        {
            SCROLLINFO si = new SCROLLINFO();
            // cbSize must hold the struct's marshalled size for the Win32 call to accept it.
            si.cbSize = Marshal.SizeOf(si);
            si.fMask = SIF_ALL;
            GetScrollInfo(handle, SB_VERT, ref si);
            return si;
        }

        private void setVerticalScrollPosition(IntPtr handle, int position)
        {
            SCROLLINFO si = new SCROLLINFO();
            si.cbSize = Marshal.SizeOf(si);
            si.fMask = SIF_ALL;
            // Nothing is changed if the current state can't be read.
            if (GetScrollInfo(handle, SB_VERT, ref si))
            {
                // Only the position is written, so range and page are left as the tree set them.
                si.fMask = SIF_POS;
                si.nPos = position;
                if (SetScrollInfo(handle, SB_VERT, ref si, true))
                {
                    // wParam packs SB_THUMBPOSITION in the low word and the position in the high
                    // word: position 3 gives 4 + 3 * 65536 = 196612. The message asks the tree to
                    // scroll its content there; it is posted, so it is handled after this handler
                    // returns.
                    PostMessage(handle, WM_VSCROLL, new IntPtr(SB_THUMBPOSITION + 0x10000 * position), IntPtr.Zero);
                }
            }
        }

        private bool checkScrollBarVisibility(IntPtr handle)
        {
            SCROLLBARINFO psbi = new SCROLLBARINFO();
            psbi.cbSize = Marshal.SizeOf(psbi);
            // rgstate[0] is the state of the scroll bar as a whole. A failed call counts as
            // hidden.
            return GetScrollBarInfo(handle, OBJID_VSCROLL, ref psbi) && (psbi.rgstate[0] & STATE_SYSTEM_INVISIBLE) == 0;
        }

        /// <summary>
        /// Sums the heights of the parent's child controls of exactly these types, which are
        /// stacked above the tree. GetType equality means subclasses are not counted. This needs
        /// Control.Parent to be non-null.
        /// </summary>
        private int getTopOffset()
        {
            int height = 0;
            Control.Parent.Controls.ForEach(control =>
            {
                Type t = control.GetType();
                if (t == typeof(WinFormControls.ConfigurationPanel.ArchiveConfigurationDialog.CameraToArchiveBindingGroupEditor))
                {
                    WinFormControls.ConfigurationPanel.ArchiveConfigurationDialog.CameraToArchiveBindingGroupEditor x = (WinFormControls.ConfigurationPanel.ArchiveConfigurationDialog.CameraToArchiveBindingGroupEditor)control;
                    height += x.Height;
                }
                else if (t == typeof(NonFlickerPanel))
                {
                    NonFlickerPanel x = (NonFlickerPanel)control;
                    height += x.Height;
                }
                else if (t == typeof(System.Windows.Forms.Panel))
                {
                    Panel x = (Panel)control;
                    height += x.Height;
                }
            });
            return height;
        }

        /// <summary>
        /// Update scrollbar values.
        /// </summary>
        protected sealed override void UpdateScrollbar()
        {
            try
            {
                // Programmatic changes to the custom bar are bracketed by the ignore counter;
                // finally ends it even if a native call or property set throws.
                BeginIgnoreScrollbarChangeEvents();
                _vScrollbar = getVerticalScrollPosition(Control.Handle);
                // The custom maximum is the last top position plus SIZE_ADJUSTMENT. For example,
                // nMax 99 and nPage 20 give 79 + 11 = 90.
                ScrollBar.Maximum = (_vScrollbar.nMax - _vScrollbar.nPage) + SIZE_ADJUSTMENT;
                ScrollBar.Minimum = _vScrollbar.nMin;
                ScrollBar.Value = _vScrollbar.nPos;
                ScrollBar.Visible = checkScrollBarVisibility(Control.Handle);
                ScrollBar.Height = Control.Height;
                // The bar is placed inside the tree's right edge, its own width in from the edge,
                // and below the summed sibling heights.
                ScrollBar.Location = new System.Drawing.Point((Control.Width - ScrollBar.ScrollbarSize), getTopOffset());
                ScrollBar.BringToFront();
            }
            finally
            {
                EndIgnoreScrollbarChangeEvents();
            }
        }
        /// <summary>
        /// RECT, SCROLLBARINFO and SCROLLINFO follow the Win32 field order and sizes, since they
        /// are marshalled to user32 by value layout.
        /// </summary>
        private struct RECT
        {
            public int left;
            public int top;
            public int right;
            public int bottom;
        }

        private struct SCROLLBARINFO
        {
            public int cbSize;
            public RECT rcScrollBar;
            public int dxyLineButton;
            public int xyThumbTop;
            public int xyThumbBottom;
            public int reserved;

            /// <summary>
            /// Holds six state entries: index 0 is the bar itself and the rest are its parts.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
            public int[] rgstate;
        }

        private struct SCROLLINFO
        {
            public int cbSize;
            public int fMask;
            public int nMin;
            public int nMax;
            public int nPage;
            public int nPos;
            public int nTrackPos;
        }

    }
}
