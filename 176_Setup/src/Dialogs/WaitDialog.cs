using System;
using System.Drawing;
using System.Windows.Forms;

namespace Setup.Dialogs
{
    /// <summary>
    /// Small window with a running progress bar, shown while an action runs on another thread; that
    /// thread tells what it is doing through SetText.
    /// </summary>
    public class WaitDialog : Form
    {
        private readonly Label WaitText;
        private readonly ProgressBar WaitProgress;

        public WaitDialog()
        {
            WaitText = new Label { Name = "WaitText", Text = "Please wait...", Location = new Point(12, 12), Size = new Size(360, 36) };
            WaitProgress = new ProgressBar { Name = "WaitProgress", Style = ProgressBarStyle.Marquee, Location = new Point(12, 54), Size = new Size(360, 18) };
            Controls.Add(WaitText);
            Controls.Add(WaitProgress);
            ClientSize = new Size(384, 84);
            ControlBox = false;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Setup";
            Program.FormLocalizer.LocalizeForm(this);
            // The handle is made on the thread that shows the dialog, before the action starts, so that
            // SetText can pass its text over to that thread from the first call on.
            CreateHandle();
        }

        public void SetText(string text)
        {
            if (InvokeRequired)
                Invoke(new Action<string>(SetText), text);
            else
                WaitText.Text = text;
        }
    }
}
