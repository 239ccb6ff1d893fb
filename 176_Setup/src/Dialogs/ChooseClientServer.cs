/*
 * Lets the user pick one of three install types with radio buttons and stores the choice in
 * Program.CurrentInstallType. Each radio handler writes that value, and the description label
 * reads it back. Load checks the radio that matches the type already stored, and Next hides this
 * form and opens InstallComponents. For an upgrade, DisableInstallationTypeRadioButtons is called
 * before the form is shown, so the type is preset and locked. When the command line carries an
 * install type, activation presses Next at once.
 */
using System;
using System.Windows.Forms;

namespace Setup.Dialogs
{
    public partial class ChooseClientServer : Form
    {
        public ChooseClientServer()
        {
            InitializeComponent();
            Program.FormLocalizer.LocalizeForm(this);
            updateAppearance();
            RaftRBtn.Visible = true;

            ClientRBtn.Visible = true;
        }

        /// <summary>
        /// Disables all three radios, then checks the one that matches the saved install; checking
        /// a radio raises its CheckedChanged, which updates Program.CurrentInstallType. "Client"
        /// checks Client. "ServerClient" with ValueRaft "0" checks Server, and with any other
        /// ValueRaft, null included, checks Raft. Any other installType, null included, leaves the
        /// checks as they are.
        /// </summary>
        public void DisableInstallationTypeRadioButtons(string installType, string ValueRaft)
        {
            ServerRBtn.Enabled = false;
            ClientRBtn.Enabled = false;
            RaftRBtn.Enabled = false;

            switch (installType)
            {
                case "Client":
                    ClientRBtn.Checked = true;
                    break;
                case "ServerClient":
                    ServerRBtn.Checked = ValueRaft == "0";
                    RaftRBtn.Checked = ValueRaft != "0";
                    break;
            }
        }

        private void updateAppearance()
        {
            var style = Theme.StyleFactory.GetStyle();
            TitleText.ForeColor = style.TitleForeColor;
            TitleDescriptionText.ForeColor = style.TitleForeColor;
        }

        private void CancelBtn_Click(object sender, EventArgs e)
        {
            Program.Exit();
        }

        private void NextBtn_Click(object sender, EventArgs e)
        {
            var install = new InstallComponents();
            Hide();
            install.Show();
            install.CheckPostgresFreeSpace();
        }

        private void ServerRBtn_CheckedChanged(object sender, EventArgs e)
        {
            if (ServerRBtn.Checked)
                Program.CurrentInstallType = Constants.InstallType.ServerClient;

            // This handler also runs when the radio is unchecked; it then only refreshes the text
            // from the current type, so the text matches whichever type was set last. The key is
            // the enum name plus a suffix, e.g. ServerClient gives "ServerClientDescription".
            TypeDescriptionLabel.Text = Program.GetString(Program.CurrentInstallType + "Description");

        }

        private void ClientRBtn_CheckedChanged(object sender, EventArgs e)
        {
            if (ClientRBtn.Checked)
                Program.CurrentInstallType = Constants.InstallType.Client;

            TypeDescriptionLabel.Text = Program.GetString(Program.CurrentInstallType + "Description");
        }

        private void ChooseClientServer_Load(object sender, EventArgs e)
        {
            switch (Program.CurrentInstallType)
            {
                case Constants.InstallType.ServerClient:
                    ServerRBtn.Checked = true;
                    break;
                case Constants.InstallType.RaftServer:
                    RaftRBtn.Checked = true;
                    break;
                case Constants.InstallType.Client:
                    ClientRBtn.Checked = true;
                    break;
            }

            // Set here as well because ServerRBtn starts checked, so checking it again raises no
            // CheckedChanged and the label would not be refreshed.
            TypeDescriptionLabel.Text = Program.GetString(Program.CurrentInstallType + "Description");
            isDebugLoggingCheck.Checked = Program.IsDebug;
        }

        private void ChooseClientServer_Activated(object sender, EventArgs e)
        {
            // Activated fires each time the form gains focus; with a command-line install type
            // other than No, the choice is skipped and Next is pressed for the user.
            if (Program.CmdParams.INSTALLTYPE != Constants.InstallType.No)
                NextBtn_Click(sender, e);
        }

        private void isDebugLoggingCheck_CheckedChanged(object sender, EventArgs e)
        {
            Program.IsDebug = isDebugLoggingCheck.Checked;
        }

        private void RaftRBtn_CheckedChanged(object sender, EventArgs e)
        {
            if (RaftRBtn.Checked)
            {
                Program.CurrentInstallType = Constants.InstallType.RaftServer;
            }

            TypeDescriptionLabel.Text = Program.GetString(Program.CurrentInstallType + "Description");
        }
    }
}
