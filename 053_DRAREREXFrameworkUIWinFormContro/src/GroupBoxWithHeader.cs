using System.Drawing;
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.WinFormControls
{
    /// <summary>
    /// Group box drawn as a header line over an inner panel. The header shows HeaderText (Text is
    /// the same caption) and may hold further controls; the content goes into InnerPanel.
    /// </summary>
    public class GroupBoxWithHeader : UserControl
    {
        private readonly Panel _headerPanel;
        private readonly HeaderLabel _headerLabel;

        public GroupBoxWithHeader()
        {
            _headerPanel = new Panel();
            _headerLabel = new HeaderLabel();
            InnerPanel = new NonFlickerPanel(-1);

            SuspendLayout();
            _headerLabel.AutoSize = false;
            _headerLabel.Dock = DockStyle.Fill;
            _headerLabel.TextAlign = ContentAlignment.MiddleLeft;
            _headerLabel.Name = "HeaderLabel";
            _headerPanel.Dock = DockStyle.Top;
            _headerPanel.Height = 20;
            _headerPanel.Name = "HeaderPanel";
            _headerPanel.Controls.Add(_headerLabel);
            InnerPanel.Dock = DockStyle.Fill;
            InnerPanel.Name = "InnerPanel";
            // The last docked control added takes its edge first, so the header is added after
            // the inner panel to stay on top.
            Controls.Add(InnerPanel);
            Controls.Add(_headerPanel);
            ResumeLayout(false);
        }

        public NonFlickerPanel InnerPanel { get; }

        public string HeaderText
        {
            get => _headerLabel.Text;
            set => _headerLabel.Text = value;
        }

        public override string Text
        {
            get => HeaderText;
            set => HeaderText = value;
        }

        public Font HeaderTextFont
        {
            get => _headerLabel.Font;
            set
            {
                _headerLabel.Font = value;
                _headerPanel.Height = value.Height + _headerLabel.Padding.Vertical + 6;
            }
        }

        public int HeaderHeight => _headerPanel.Height;

        /// <summary>
        /// When set, the header keeps its present text colour when a colour is given to it later
        /// (for example by the theme's appearance setter).
        /// </summary>
        public bool KeepHeaderTextColor
        {
            get => _headerLabel.KeepForeColor;
            set => _headerLabel.KeepForeColor = value;
        }

        /// <summary>
        /// Makes the control the only content of the inner panel, filling it; null empties it.
        /// </summary>
        public void SetControlToContainer(Control control)
        {
            InnerPanel.Controls.Clear();
            if (control != null)
            {
                control.Dock = DockStyle.Fill;
                InnerPanel.Controls.Add(control);
            }
        }

        public void AddHeaderControlToContainer(Control control)
        {
            _headerPanel.Controls.Add(control);
        }

        private sealed class HeaderLabel : Label
        {
            public bool KeepForeColor { get; set; }

            public override Color ForeColor
            {
                get => base.ForeColor;
                set
                {
                    if (!KeepForeColor)
                    {
                        base.ForeColor = value;
                    }
                }
            }
        }
    }
}
