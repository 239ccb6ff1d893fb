/*
 * Builds a bordered panel from two stacked parts: a header strip holding one caption label, and a
 * content panel that callers fill through ContentPanel. The control's own one-pixel padding leaves
 * its background showing around both children, which is why BorderColor reads and writes
 * BackColor. Text is routed to the caption label, and all three parts autosize so the panel grows
 * with its content.
 */
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.OEM;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.UI.WinFormControls.CustomUIA;
using DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.Framework.UI.WinFormControls
{
    /// <summary>
    /// PanelWithHeader
    /// </summary>
    public class PanelWithHeader : ThemeableUserControl
    {
        /// <summary>
        /// Owns the header label, which is created with it, so disposing the container releases the
        /// label.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private readonly HeaderLabel3D _headerLabel;
        private readonly Panel _headerPanel;

        /// <summary>
        /// HeaderBackColor
        /// </summary>
        public Color HeaderBackColor
        {
            get => _headerPanel.BackColor;
            set => _headerPanel.BackColor = value;
        }

        /// <summary>
        /// BorderColor
        /// </summary>
        public Color BorderColor
        {
            get => BackColor;
            set => BackColor = value;
        }

        /// <summary>
        /// ContentPanel
        /// </summary>
        public Panel ContentPanel { get; private set; }

        /// <summary>
        /// Text
        /// </summary>
        public override string Text
        {
            get => _headerLabel.Text;
            set => _headerLabel.Text = value;
        }


        /// <summary>
        /// Реализует функцию освобождения неуправляемых ресурсов.
        /// </summary>
        /// <param name="disposing">Возвращает значение True, если освобождались управляемые ресурсы, в противном случае false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// PanelWithHeader
        /// </summary>
        public PanelWithHeader()
        {
            components = new System.ComponentModel.Container();
            _headerPanel = new NonFlickerPanel(1);
            ContentPanel = new NonFlickerPanel(1);
            _headerLabel = new HeaderLabel3D(components);

            // Layout is suspended while all children are configured and resumed once at the end.
            SuspendLayout();
            _headerPanel.SuspendLayout();

            // Font and border color are taken from the shared appearance style once, at
            // construction.
            var style = WinFormControlAppearanceSetter.Style;
            //
            // _headerLabel
            //
            _headerLabel.AutoSize = true;
            _headerLabel.Font = style.LabelFont.GetFont();
            _headerLabel.TextAlign = ContentAlignment.MiddleLeft;
            // A left inset of five pixels and a top inset of two position the caption inside the
            // strip.
            _headerLabel.Padding = new Padding(OemUiTuning.FivePixels, OemUiTuning.TwoPixels, 0, 0);
            //
            // _headerPanel
            //
            _headerPanel.Padding = new Padding(OemUiTuning.TwoPixels, OemUiTuning.TwoPixels, 0, OemUiTuning.TwoPixels);
            _headerPanel.AutoSize = true;
            _headerPanel.Dock = DockStyle.Top;
            HeaderBackColor = OemUiTuning.HeaderBackColor;
            //
            // ContentPanel
            //
            ContentPanel.Dock = DockStyle.Top;
            ContentPanel.AutoSize = true;
            ContentPanel.BackColor = OemUiTuning.ControlBackColor;
            //
            // PanelWithHeader
            //
            AutoSize = true;
            // The one-pixel padding is the visible border, drawn in BorderColor.
            Padding = new Padding(OemUiTuning.OnePixel);
            Margin = new Padding();
            BorderColor = style.BorderColor;
            // The header is added after ContentPanel, so top docking places it above the content.
            _headerPanel.Controls.Add(_headerLabel);
            Controls.Add(ContentPanel);
            Controls.Add(_headerPanel);
            _headerPanel.ResumeLayout();
            ResumeLayout();
        }
    }
}
