/*
 * Shows the languages whose culture files exist and applies the chosen culture to the UI thread
 * and to Program. It then routes by Program.InstallationAction: a fresh install opens the type
 * dialog, an upgrade reads the saved type from the registry and goes to InstallComponents, an
 * incompatible version exits, and any other action opens RemoveRepairDialog. Load trims
 * _culturesList so that its indices match the combo box items, which InstallBtn_Click relies on
 * when it indexes the list by SelectedIndex.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Setup.Properties;

namespace Setup.Dialogs
{
    public partial class ChooseLanguage : Form
    {
        /// <summary>
        /// Pairs of culture key and CultureInfo; after Load, entry i backs combo item i.
        /// </summary>
        private readonly List<KeyValuePair<string,CultureInfo>> _culturesList;

        public ChooseLanguage()
        {
            InitializeComponent();
            Program.FormLocalizer.LocalizeForm(this);            
            _culturesList = SetupHelpClass.GetCulturesList(PackageStructFolders.ResourcePath);
        }

        private void InstallBtn_Click(object sender, EventArgs e)
        {
            // Load selects an item whenever any exist, so SelectedIndex indexes a real entry here.
            Program.CurrentLanguage = _culturesList[LanguageComboBox.SelectedIndex].Key;
            Thread.CurrentThread.CurrentCulture = _culturesList[LanguageComboBox.SelectedIndex].Value;
            Thread.CurrentThread.CurrentUICulture = _culturesList[LanguageComboBox.SelectedIndex].Value;
            Program.CurrentCulture = _culturesList[LanguageComboBox.SelectedIndex].Value;
            Hide();
            switch (Program.InstallationAction)
            {
                case Constants.InstallationAction.Install:
                    var ccs = new ChooseClientServer();
                    ccs.Show();
                    break;
                case Constants.InstallationAction.UpgradeOldVersion:
                    // If the key or its InstallType value is missing, value is null, and the
                    // type chosen in the dialog is kept.
                    var reigstry = Registry.LocalMachine.OpenSubKey(Constants.propRegKey, true);
                    var value = reigstry?.GetValue("InstallType")?.ToString();
                    var valueRaft = reigstry?.GetValue("RaftFeature")?.ToString();
                    ChooseClientServer clientServer = new ChooseClientServer();
                    clientServer.DisableInstallationTypeRadioButtons(value, valueRaft);
                    // Modal, so the code below runs only after that dialog is gone; its radios are
                    // disabled, so the user cannot change the preset type there.
                    clientServer.ShowDialog(this);
                    // The saved value overrides whatever the dialog set, and Enum.Parse needs it
                    // to be an InstallType name. Example: InstallType "ServerClient" with
                    // RaftFeature "1" becomes RaftServer below, while with "0" it stays
                    // ServerClient.
                    if (value != null)
                        Program.CurrentInstallType = (Constants.InstallType)Enum.Parse(typeof(Constants.InstallType), value);
                    if ( Program.CurrentInstallType == Constants.InstallType.ServerClient && valueRaft == "1")
                    {
                        Program.CurrentInstallType = Constants.InstallType.RaftServer;
                    }
                    InstallComponents install = new InstallComponents();
                    install.Show();
                    install.CheckPostgresFreeSpace();
                    install.Close();
                    break;
                case Constants.InstallationAction.No:
                    MessageBox.Show(Resources.Version_being_installed_not_compatible_text, Resources.Version_being_installed_not_compatible_caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    Application.Exit();
                    break;
                default://installed same version, need uninstall
                    var removeRepairDialog = new RemoveRepairDialog();
                    removeRepairDialog.Show();
                    break;
            }
        }

        private void CancelBtn_Click(object sender, EventArgs e)
        {
            Program.Exit();
        }

        private void ChooseLanguage_Load(object sender, EventArgs e)
        {
            // Missing cultures are collected and removed after the loop, because removing from a
            // List while a foreach enumerates it throws InvalidOperationException.
            List<KeyValuePair<string,CultureInfo>> culturesForDeleteList=new List<KeyValuePair<string,CultureInfo>>();
            foreach (var currentCultureInfo in _culturesList)
            {
                if (Program.IsCultureFilesExist(currentCultureInfo.Key))
                {
                    string displayName = currentCultureInfo.Value.NativeName;
                    // Capitalizes the first letter of the native name, e.g. "français" becomes
                    // "Français".
                    displayName =char.ToUpper(displayName[0]) + (displayName.Length > 1 ? displayName.Substring(1) : string.Empty);
                    // English gets a fixed label only for the one product name compared here.
                    displayName = (currentCultureInfo.Key == "en" && Constants.XProductName == "Zoobla") ? "English (International)" : displayName;
                    var index = LanguageComboBox.Items.Add(displayName);
                    // Preselects the culture already current in Program, if it is among those
                    // offered.
                    if (Program.CurrentCulture.Equals(currentCultureInfo.Value))
                        LanguageComboBox.SelectedIndex = index;
                }
                else
                {
                    culturesForDeleteList.Add(currentCultureInfo);
                }
            }
            foreach (var forDeleteCulture in culturesForDeleteList)
            {
                _culturesList.Remove(forDeleteCulture);
            }           
            // Application.Exit does not return at once, so the next check still runs and must not
            // set an index on an empty combo box.
            if (LanguageComboBox.Items.Count == 0)
            {
                MessageBox.Show(Program.GetString("ErrorFindMstFiles") + PackageStructFolders.ResourcePath, this.Text,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                Application.Exit();
            }
            if (LanguageComboBox.SelectedIndex == -1 && LanguageComboBox.Items.Count != 0)
                LanguageComboBox.SelectedIndex = 0;
        }

        private void ChooseLanguage_Activated(object sender, EventArgs e)
        {
            // With a language given on the command line, the dialog does not wait for the user:
            // the selection made in Load is confirmed straight away.
            if (Program.CmdParams.LANG != null)
                InstallBtn_Click(sender, e);
        }
    }
}
