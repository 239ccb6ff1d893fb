/*
 * Shows a horizontal row of archive volume items separated by 1-pixel lines, and scrolls it
 * sideways with a scroll bar docked at the bottom. Scrolling moves the auto-sizing flow panel to a
 * negative X; built-in auto-scroll is not used. The inner panel and the scroll bar are created in
 * the constructor but added as children only when the skin is applied.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.ArchiveConfigurationDialog
{
    public sealed class ArchiveVolumesScrollPanel : ThemeableUserControl, ISupportInitialize
    {
        private readonly HScrollBar _scrollBar;
        private readonly FlowLayoutPanel _layoutPanel;

        public Font BoldLabelFont { get; set; }

        public ArchiveVolumesScrollPanel()
        {
            SetStyle(ControlStyles.ResizeRedraw, true);
            _layoutPanel = new CustomFlowLayoutPanel();
            MinimumSize = new Size(0, 65);

            _scrollBar = new HScrollBar();
            _scrollBar.Scroll += scrollBar_Scroll;
        }

        public void BeginInit()
        {
            SuspendLayout();
            _layoutPanel.SuspendLayout();
        }

        public void EndInit()
        {
	        ResumeLayout();
            _layoutPanel.ResumeLayout();
        }

		public void AddItem(ArchiveVolumesScrollPanelItem item)
        {
            // A separator goes before every item except the first, and it is as tall as the item.
            if (_layoutPanel.Controls.Count > 0)
            {
                var separator = createSeparatorControl(item.Height);

                _layoutPanel.Controls.Add(separator);
            }
            _layoutPanel.Controls.Add(item);

            adjustScrollBar();
        }

        public void Clear()
        {
            _layoutPanel.Controls.Clear();
        }

        protected override void OnSkinApplied()
        {
            base.OnSkinApplied();

            initialize();
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);

            adjustScrollBar();
        }

        private Control createSeparatorControl(int height)
        {
            return new Control
                   {
                       Anchor = AnchorStyles.Top | AnchorStyles.Bottom,
                       Margin = new Padding(5, 3, 5, 2),
                       Size = new Size(1, height),
                       BackColor = WinFormControlAppearanceSetter.Style.BorderColor
                   };
        }

        private void initialize()
        {
            _layoutPanel.AutoSize = true;
            // Grow-and-shrink lets the flow panel's width follow its items, and adjustScrollBar
            // compares that width with the control's width.
            _layoutPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _layoutPanel.FlowDirection = FlowDirection.LeftToRight;
            Controls.Add(_layoutPanel);

            _scrollBar.Dock = DockStyle.Bottom;
            Controls.Add(_scrollBar);
        }

        private void adjustScrollBar()
        {
            // A 500-wide flow panel with a 3+3 margin in a 300-wide control gives 206, so the bar
            // is shown. At 0 or less, or with no items, the bar is hidden and the row is reset to
            // X = 0.
            var difference = _layoutPanel.Width + _layoutPanel.Margin.Horizontal - Width;
            if (_layoutPanel.Controls.Count == 0 || difference <= 0)
            {
                _scrollBar.Visible = false;
                _scrollBar.Value = 0;
                _layoutPanel.Location = new Point(0, _layoutPanel.Location.Y);
                return;
            }

            _scrollBar.Visible = true;
            // A small step is the width of the first item, a page is the visible width, and the
            // maximum is the whole row width.
            _scrollBar.SmallChange = _layoutPanel.Controls[0].Width;
            _scrollBar.LargeChange = Width;
            _scrollBar.Maximum = _layoutPanel.Width;
        }

        private void scrollBar_Scroll(object sender, ScrollEventArgs e)
        {
	        // NewValue 120 moves the row to X = -120, so its content shows from the 120th pixel.
	        _layoutPanel.Location = new Point(-e.NewValue, _layoutPanel.Location.Y);
        }
    }
}
