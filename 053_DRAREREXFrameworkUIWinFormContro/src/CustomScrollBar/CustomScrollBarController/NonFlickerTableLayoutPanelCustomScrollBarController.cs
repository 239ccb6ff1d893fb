using System.Windows.Forms;

namespace DRAREREX.Framework.UI.WinFormControls.CustomScrollBar.CustomScrollBarController
{
    /// <summary>
    /// The virtual list's controller for a table layout panel: the panel's own vertical bar is hidden and the
    /// custom bar, beside it at its right edge, scrolls it.
    /// </summary>
    internal class NonFlickerTableLayoutPanelCustomScrollBarController : BaseCustomScrollBarController<NonFlickerTableLayoutPanel>
    {
        private readonly VScrollProperties _vScrollbar;

        internal NonFlickerTableLayoutPanelCustomScrollBarController(CustomScrollBar scrollBar, NonFlickerTableLayoutPanel panel, bool vertical = true)
            : base(scrollBar, panel, vertical)
        {
            _vScrollbar = Control.VerticalScroll;
            _vScrollbar.Visible = false;
            SubscribeEvents();
            UpdateScrollbar();
        }

        protected sealed override void SubscribeEvents()
        {
            Control.MouseWheel += (s, e) => UpdateScrollbar();
            Control.Resize += (s, e) => UpdateScrollbar();
            Control.ControlAdded += (s, e) => UpdateScrollbar();
            Control.ControlRemoved += (s, e) => UpdateScrollbar();
            ScrollBar.Scroll += scrollBarScroll;
        }

        private void scrollBarScroll(object sender, ScrollEventArgs e)
        {
            if (IgnoreScrollbarChange > 0) return;
            Control.VerticalScroll.Value = ScrollBar.Value;
        }

        protected sealed override void UpdateScrollbar()
        {
            try
            {
                BeginIgnoreScrollbarChangeEvents();
                ScrollBar.Maximum = _vScrollbar.Maximum;
                ScrollBar.Minimum = _vScrollbar.Minimum;
                ScrollBar.SmallChange = _vScrollbar.SmallChange;
                ScrollBar.LargeChange = _vScrollbar.LargeChange;
                ScrollBar.Value = _vScrollbar.Value;
                ScrollBar.Location = new System.Drawing.Point(Control.Right - ScrollBar.ScrollbarSize, Control.Top);
                ScrollBar.Height = Control.Height;
                ScrollBar.BringToFront();
                ScrollBar.Visible = _vScrollbar.Visible;
            }
            finally
            {
                EndIgnoreScrollbarChangeEvents();
            }
        }
    }
}
