using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.GraphicControls.DesktopLayout;

namespace DRAREREX.Framework.UI.WinFormControls
{
    /// <summary>
    /// Borderless, topmost window that shows a monitor's number in large digits, so the user can
    /// tell the monitors apart; it takes no focus and is closed by its caller.
    /// </summary>
    public class MonitorNumberView : Form, IMonitorNumberView
    {
        private readonly Label _numberLabel = new Label();

        public MonitorNumberView()
        {
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.Manual;
            ShowInTaskbar = false;
            TopMost = true;
            BackColor = Color.Black;

            _numberLabel.Dock = DockStyle.Fill;
            _numberLabel.TextAlign = ContentAlignment.MiddleCenter;
            _numberLabel.ForeColor = Color.White;
            _numberLabel.Font = new Font(FontFamily.GenericSansSerif, 120f, FontStyle.Bold, GraphicsUnit.Pixel);
            Controls.Add(_numberLabel);
        }

        public string MonitorNumber
        {
            get { return _numberLabel.Text; }
            set { _numberLabel.Text = value; }
        }

        protected override bool ShowWithoutActivation
        {
            get { return true; }
        }

        public void ShowForm()
        {
            Show();
        }

        public void UpdateBounds(Rectangle bounds)
        {
            Bounds = bounds;
        }
    }
}
