/*
 * Asks whether to quit setup, in short or detailed wording chosen by isDetailed. The meaning of
 * the answers flips between modes: in detailed mode No exits the application and Yes only hides
 * the dialog, while in short mode Yes exits and No hides.
 */
using System;
using System.Windows.Forms;

namespace Setup.Dialogs
{
    public partial class ExitDialog : Form
    {
        public ExitDialog(bool isDetailed = false)
        {
            InitializeComponent(isDetailed);
            Program.FormLocalizer.LocalizeForm(this);
        }

        private void NoBtn_Click(object sender, EventArgs e)
        {
            if (AdditionalMessageLabel.Visible)
            {
                Application.Exit();
            }
            else {
                Hide();
            }
        }

        private void YesBtn_Click(object sender, EventArgs e)
        {
            if (AdditionalMessageLabel.Visible)
            {
                Hide();
            }
            else {
                Application.Exit();
            }
        }
    }
}
