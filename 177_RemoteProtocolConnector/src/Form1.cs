using System;
using System.Windows.Forms;

namespace RemoteProtocolConnector
{
    /// <summary>
    /// Joins the Intellect database and the protocol database: Start runs the chosen steps of
    /// UpdateDB in turn and shows their messages. The texts are the resources of the chosen
    /// language; any language but "English" takes the "Ru"-prefixed ones.
    /// </summary>
    public partial class Form1 : Form
    {
        private const string English = "English";

        public Form1()
        {
            InitializeComponent();
            cmbLanguage.Items.AddRange(new object[] { English, "Русский" });
            cmbLanguage.SelectedIndex = 0;
        }

        private string getResourcesString(string resourceString)
        {
            return Resources.Resources.ResourceManager.GetString(cmbLanguage.Text == English ? resourceString : "Ru" + resourceString);
        }

        private void cmbLanguage_SelectedIndexChanged(object sender, EventArgs e)
        {
            Text = getResourcesString("Config");
            lblLanguage.Text = getResourcesString("Language");
            gpbMain.Text = getResourcesString("gpbMain");
            lblIntellectCS.Text = getResourcesString("lblIntellectCS");
            lblProtocolCS.Text = getResourcesString("lblProtocolCS");
            chkCreateProtocolDB.Text = getResourcesString("chkCreateProtocolDB");
            chkReversConn.Text = getResourcesString("chkReversConn");
            chkMoveEvents.Text = getResourcesString("chkMoveEvents");
            lblSetCommandTimeOut.Text = getResourcesString("lblSetCommandTimeOut");
            chkDropOldProtocol.Text = getResourcesString("chkDropOldProtocol");
            gpbWTConfig.Text = getResourcesString("gpbWTConfig");
            chkWTSynonyms.Text = getResourcesString("chkWTSynonyms");
            btnStart.Text = getResourcesString("Start");
        }

        /// <summary>
        /// An empty box passes no connection string (null), which UpdateDB reports as empty. The
        /// protocol database is created first, and the later steps use the connection string that
        /// names it.
        /// </summary>
        private void btnStart_Click(object sender, EventArgs e)
        {
            var updateDB = new UpdateDB(cmbLanguage.Text);
            string intellectCS = txtIntellectCS.Text.Length != 0 ? txtIntellectCS.Text : null;
            string protocolCS = txtProtocolCS.Text.Length != 0 ? txtProtocolCS.Text : null;

            txtMessages.Text = getResourcesString("Start") + "\r\n";
            if (chkCreateProtocolDB.Checked)
            {
                txtMessages.AppendText(updateDB.CreateProtocolDB(ref protocolCS, txtProtocolDBName.Text));
                txtProtocolCS.Text = protocolCS;
            }
            if (chkReversConn.Checked)
            {
                txtMessages.AppendText(updateDB.CreateLinks(intellectCS, protocolCS, true));
            }
            txtMessages.AppendText(updateDB.CreateSynonymsIntToProt(intellectCS, protocolCS));
            if (chkMoveEvents.Checked)
            {
                txtMessages.AppendText(updateDB.MovieOldEvents(intellectCS, protocolCS, (int)numCommandTimeOut.Value));
            }
            if (chkDropOldProtocol.Checked)
            {
                txtMessages.AppendText(updateDB.DropOldProtocolTable(intellectCS));
            }
            if (chkWTSynonyms.Checked)
            {
                txtMessages.AppendText(updateDB.CreateSynonymsProtocolToIntellect(intellectCS, protocolCS));
            }
            txtMessages.AppendText(getResourcesString("Finish"));
        }
    }
}
