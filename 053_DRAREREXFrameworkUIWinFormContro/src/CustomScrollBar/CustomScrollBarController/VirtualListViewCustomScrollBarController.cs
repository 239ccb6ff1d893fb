/*
 * Keeps a CustomScrollBar in step with a VirtualListView, using its managed VerticalScroll
 * properties instead of Win32 calls. Range, step sizes, value and visibility are copied on wheel
 * and resize. A Scroll from the custom bar writes the value back and redraws the view through
 * UpdateView.
 */
using System;
using System.Windows.Forms;
using DRAREREX.Framework.UI.WinFormControls.ListView;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.WinFormControls.CustomScrollBar.CustomScrollBarController
{
    internal class VirtualListViewCustomScrollBarController : BaseCustomScrollBarController<VirtualListView>
    {
        /// <summary>
        /// Holds the control's VerticalScroll object, so later reads see its current values.
        /// </summary>
        private readonly VScrollProperties _vScrollbar;

        internal VirtualListViewCustomScrollBarController(CustomScrollBar scrollBar, VirtualListView virtualListView, bool vertical = true)
            : base(scrollBar, virtualListView, vertical)
        {
            _vScrollbar = Control.VerticalScroll;
            // Hides the list's built-in vertical bar.
            _vScrollbar.Visible = false;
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
            ScrollBar.Scroll += scrollBarScroll;
        }

        private void scrollBarScroll(object sender, ScrollEventArgs e)
        {
            // Scroll events raised while UpdateScrollbar copies values in are ignored, so they
            // aren't written back.
            if (IgnoreScrollbarChange > 0) return;
            // The value is written back only within 0..ItemHeight * ItemCount: 20 px rows times 50
            // items allow 0 to 1000. Out-of-range values are skipped, but the view still redraws.
            if ((ScrollBar.Value >= 0) && (ScrollBar.Value <= (Control.ItemHeight * Control.ItemCount)))
                Control.VerticalScroll.Value = ScrollBar.Value;
            Control.UpdateView();
        }

        /// <summary>
        /// Like the tree controller's offset, it sums exactly-typed sibling heights, but plain
        /// Panels are not counted here.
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
                BeginIgnoreScrollbarChangeEvents();
                ScrollBar.Maximum = _vScrollbar.Maximum;
                ScrollBar.Minimum = _vScrollbar.Minimum;
                ScrollBar.SmallChange = _vScrollbar.SmallChange;
                ScrollBar.LargeChange = _vScrollbar.LargeChange;
                // Value is set after Minimum and Maximum, so it is checked against the new range.
                ScrollBar.Value = _vScrollbar.Value;
                ScrollBar.Location = new System.Drawing.Point((Control.Width - ScrollBar.ScrollbarSize), getTopOffset());
                ScrollBar.Height = Control.Height;
                ScrollBar.BringToFront();
                // Visibility is applied last, after size and position are set.
                ScrollBar.Visible = _vScrollbar.Visible;
            }
            finally
            {
                EndIgnoreScrollbarChangeEvents();
            }
        }

    }
}
