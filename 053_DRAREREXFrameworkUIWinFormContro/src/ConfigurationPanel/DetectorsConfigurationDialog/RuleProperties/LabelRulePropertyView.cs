/*
 * Shows a read-only text row whose height grows with its text. Value reads as empty and ignores
 * writes, so only TextValue carries content.
 */
namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DetectorsConfigurationDialog.RuleProperties
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;

    public class LabelRulePropertyView : BaseRulePropertyView<string>
    {
        private IContainer components;

        public override string TextValue
        {
            get { return DescriptionLabel.Text; }
        }

        public override string Value
        {
            get { return string.Empty; }
            set { }
        }

        public LabelRulePropertyView()
        {
            InitializeComponent();
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);

            int textWidth   = TextRenderer.MeasureText(DescriptionLabel.Text, DescriptionLabel.Font).Width;
            // Counts the wrapped lines and adds one as slack. Example: text 250 px wide, Width 110
            // and horizontal padding 10 give ceil(250/100) + 1 = 4 lines.
            int linesNeeded = (int)Math.Ceiling(textWidth/(float)(Width - DescriptionLabel.Padding.Horizontal)) + 1;

            // The label and the view get the same height, namely the line count times the font
            // height plus vertical padding.
            DescriptionLabel.Height = Height = DescriptionLabel.Font.Height * linesNeeded + DescriptionLabel.Padding.Vertical;
        }

        protected override void Dispose(bool disposing)
        {
            if(disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            DescriptionLabel.AutoEllipsis = false;
        }
    }
}
