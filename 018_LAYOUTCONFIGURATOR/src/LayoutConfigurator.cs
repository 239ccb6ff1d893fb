/*
 * Lets an administrator pick which of a role's user objects a layout uses, and then open that
 * layout either to edit per-object settings or to preview it as a chosen user. Each grid row has a
 * checkbox and a display name, and its Tag holds the object's local uid. The checked rows filter
 * the shared dictionary whenever it is saved or handed to the layout. Each button toggles by its
 * own Text between opening and hiding the layout, and while a layout is open the other controls
 * stay disabled. Settings the layout returns on Hide are merged back, and ConfigChanged reports
 * edits with true and saves with false.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ConfiguratorInterface;
using System.Xml.Serialization;
using garvito.ru.InfraServer;
using garvito.ngp.Common;
using System.IO;

namespace LAYOUT_CONFIGURATOR {
	public partial class LayoutConfigurator : UserControl, IConfigurator {
        /// <summary>
        /// Listed first in the combo; View As sends it to the layout as an empty user name.
        /// </summary>
        private const string defaultUser = "Default User";
		/// <summary>
		/// Cast to IGuiHelper and IClientHelper where it is used, so the manager passed in must
		/// implement both or those casts throw.
		/// </summary>
		private IManager manager;
		/// <summary>
		/// Also keeps entries for unchecked objects until SaveConfiguration replaces it with the
		/// filtered copy.
		/// </summary>
		private LayoutConfig configuration = new LayoutConfig();
		/// <summary>
		/// The single layout instance currently shown, or null. Either button replaces it, and it
		/// is disposed when this control is disposed.
		/// </summary>
		private IUserObject layout;
		private string layoutUid = "";
        /// <summary>
        /// The owner part of the layout uid; it selects which objects and users are offered.
        /// </summary>
        private string roleName;
        /// <summary>
        /// Stays null when the shared database manager is absent or the lookup throws, so the combo
        /// then holds only the default entry.
        /// </summary>
        private string[] users;

		/// <summary>
		/// Fills the grid with the role's objects, all unchecked. The CellValueChanged handler is
		/// attached only at the end, so OnChanged does not run for these rows.
		/// </summary>
		public LayoutConfigurator(IManager manager, string uid) {
			this.manager = manager;
			this.layoutUid = uid;
			InitializeComponent();
            roleName = CorbaHelpers.GetObjectOwnerFromUID ( uid );
            IObjectInfo[] objects = ((IGuiHelper)manager).FindObjectsForRole(roleName);
            foreach (IObjectInfo objInfo in objects)
            {
                // Objects of type LAYOUT are never added as rows here.
                if ( objInfo.type == "LAYOUT" )
                    continue;
                int __row_num = dataGridView.Rows.Add();
                this.dataGridView[0, __row_num].Value = false;
                this.dataGridView[1, __row_num].Value = objInfo.name;
                // The Tag keeps the local uid that serves as the dictionary key, while the cell
                // value is only the shown name.
                this.dataGridView[1, __row_num].Tag = CorbaHelpers.GetLocalName ( objInfo.uid );
            }
			ResetConfiguration();
			// Releases any layout still open when the control goes away.
			this.Disposed += delegate(object sender, EventArgs args) {
				if (layout != null)
					layout.Dispose();
			};

            try
            {
                // A missing or differently typed external object yields null through as, and a
                // thrown error is only logged.
                SharedDatabaseManager sharedDBManager = ((IClientHelper)manager).RootContainer.FindExternalObject("SharedDatabaseManagement/Manager") as SharedDatabaseManager;
                if (sharedDBManager != null)
                {
                    users = sharedDBManager.GetGuiManager().EnumerateUsersForRole(roleName);
                }
            }
            catch (Exception ex)
            {
                Utils.Log(ex);
            }

            comboUsers.Items.Add(defaultUser);
            if (users != null)
                comboUsers.Items.AddRange(users);
            // The default entry is selected, so View As starts with an empty user name.
            comboUsers.SelectedItem = defaultUser;

            // Every row is unchecked at this point, so both buttons start disabled.
            ProcessSelection();
            this.dataGridView.CellValueChanged += new DataGridViewCellEventHandler(OnChanged);

		}

		#region IConfigurator Members

		public event ConfigChangedEventHandler ConfigChanged;

		/// <summary>
		/// The control embeds itself in the host, supplies no extra tab pages and always reports
		/// its configuration as valid.
		/// </summary>
		public System.Windows.Forms.Control Control {
			get { return this; }
		}

		public TabControl.TabPageCollection TabPages {
			get { return null; }
		}

		public bool IsValid {
			get {
				return true;
			}
		}

		/// <summary>
		/// Only raises ConfigChanged with true; no grid or dictionary data is touched.
		/// </summary>
		public void ResetConfiguration() {
            if (ConfigChanged != null)
				ConfigChanged (this, new ConfigChangedEventArgs (true));
		}

		/// <summary>
		/// Replaces the whole dictionary with the stream's contents and checks the row whose Tag
		/// equals each key. A key with no row gets a new checked row, named by the manager's
		/// friendly name for roles/&lt;role&gt;/&lt;uid&gt;. Rows not named in the stream keep
		/// their current check state.
		/// </summary>
		public void LoadConfiguration(Stream stream) {
			configuration = (LayoutConfig)xml.Deserialize(stream);
            bool found;
            foreach (string uid in configuration.configDictionary.Keys)
            {
                found = false;
                // Linear search, and the first row with a matching Tag wins.
                for (int i = 0; i < dataGridView.Rows.Count; i++)
                {
                    if ((string)dataGridView[1, i].Tag == uid)
                    {
                        this.dataGridView[0, i].Value = true;
                        found = true;
                        break;
                    }
                }
                if (found == false)
                {
                    int __row_num = dataGridView.Rows.Add();
                    this.dataGridView[0, __row_num].Value = true;
                    this.dataGridView[1, __row_num].Value = ((IClientHelper)manager).GetFriendlyName("roles/" + roleName + "/" + uid, false);
                    this.dataGridView[1, __row_num].Tag = uid;
                }
            }
			if (ConfigChanged != null) {
				ConfigChanged(this, new ConfigChangedEventArgs (true));
			}
		}

        /// <summary>
        /// Enables both buttons when at least one row is checked and disables them otherwise; the
        /// scan stops at the first checked row.
        /// </summary>
        private void ProcessSelection()
        {
            bool selection = false;
            for (int i = 0; i < dataGridView.Rows.Count; i++)
            {
                // The cast relies on each row getting a bool in column 0 when it is added, as the
                // constructor and LoadConfiguration do.
                if ((bool)dataGridView[0, i].Value == true)
                {
                    selection = true;
                    break;
                }
            }
            if (selection)
            {
                buttonView.Enabled = true;
                buttonLayoutConfigure.Enabled = true;
            }
            else
            {
                buttonView.Enabled = false;
                buttonLayoutConfigure.Enabled = false;
            }
        }
		/// <summary>
		/// Writes only the checked objects' settings, reports no dependencies, offers or licensed
		/// features, and then raises ConfigChanged with false.
		/// </summary>
		public void SaveConfiguration(Stream stream,
			out string[] dependencies,
			out OfferBase[] offers,
			out Dictionary<string,int> licensedFeatures) {
			// Keeping the filtered copy drops entries of unchecked objects from memory as well.
			configuration = DoSaveConfiguration();
			dependencies = new string[0];
			offers = new OfferBase[0];
			licensedFeatures = null;
			xml.Serialize (stream,configuration);
			if (ConfigChanged != null)
				ConfigChanged (this, new ConfigChangedEventArgs (false));
		}
		/// <summary>
		/// Example: rows A (stored x) and B (no entry) are checked and C (stored y) is unchecked,
		/// giving {A: x, B: empty}.
		/// </summary>
		private LayoutConfig DoSaveConfiguration() {
			// This method checks if any of the userObjects is checked, and
			// then copies the current configuration only for those objects.
			LayoutConfig config = new LayoutConfig ();
			for (int i = 0; i < dataGridView.Rows.Count; i++)
			{
                if ((bool)dataGridView[0, i].Value == true)
                {
                    string uid = (string)dataGridView[1, i].Tag;
                    string configString;
                    bool found = configuration.configDictionary.TryGetValue(uid, out configString);
                    if (found)
                        config.configDictionary.Add(uid, configString);
                    else
                        config.configDictionary.Add(uid, "");
                }
			}
			return config;
		}
		#endregion

        /// <summary>
        /// Toggles by the button's Text. Configure opens the layout in admin mode with the checked
        /// objects' settings; Hide reads the layout's settings back, merges them, and then closes
        /// the layout.
        /// </summary>
        private void OnShowUI(object sender,EventArgs e)
        {
            if (buttonLayoutConfigure.Text == "Configure")
            {
                dataGridView.Enabled = false;
                statusLabel.Text = "Initializing Layout...";
                this.statusStrip.Refresh();
                buttonLayoutConfigure.Enabled = false;
                buttonView.Enabled = false;
                // A layout still held, such as one opened by View As, is disposed first; a failure
                // there is only logged.
                if (layout != null)
                {
                    try
                    {
                        layout.Dispose();
                    }
                    catch (Exception ex)
                    {
                        Utils.Log(ex);
                    }
                    layout = null;
                }

                // The filtered configuration is serialized into memory and rewound, so
                // CreateUserObject reads it from the start.
                MemoryStream stream = new MemoryStream();
                try
                {
                    LayoutConfig config = DoSaveConfiguration();
                    xml.Serialize(stream, config);
                }
                catch (Exception ex)
                {
                    // On a serialization failure, no layout is created and the controls are
                    // re-enabled.
                    Utils.Log(ex);
                    statusLabel.Text = "Layout initialization failed: Bad configuration";
                    this.statusStrip.Refresh();
                    buttonLayoutConfigure.Enabled = true;
                    buttonView.Enabled = true;
                    dataGridView.Enabled = true;
                    return;
                }
                stream.Position = 0;

                try
                {
                    
                    layout = ((IGuiHelper)manager).CreateUserObject(layoutUid,stream);
                    stream.Close();

                    layout.InitAdmin(null, stream);
                    // The layout form is shown with this control's parent form as its owner.
                    layout.ShowForm(this.ParentForm);
                    statusLabel.Text = "Layout initialized";
                    statusStrip.Refresh();
                }
                catch (Exception ex)
                {
                    // A failed create, init or show disposes any partly created layout and leaves
                    // the button on Configure.
                    Utils.Log(ex);
                    if (layout != null)
                    {
                        try
                        {
                            layout.Dispose();
                        }
                        catch (Exception ex1)
                        {
                            Utils.Log(ex1);
                        }
                        layout = null;
                    }
                    statusLabel.Text = "Layout initialization failed";
                    this.statusStrip.Refresh();
                    buttonLayoutConfigure.Enabled = true;
                    buttonView.Enabled = true;
                    dataGridView.Enabled = true;
                    return;
                }
                // Only this button is re-enabled, now reading Hide; the grid and View As stay
                // disabled while the admin layout is open.
                buttonLayoutConfigure.Enabled = true;
                buttonLayoutConfigure.Text = "Hide";
                this.statusLabel.Text = "Layout initialized";
                statusStrip.Refresh();
            }
            else
            {
                statusLabel.Text = "Deinitializing Layout...";
                statusStrip.Refresh();
                buttonLayoutConfigure.Enabled = false;
                try
                {
                    System.IO.MemoryStream stream = new System.IO.MemoryStream();
                    try
                    {
                        // The layout writes a LayoutConfig document, which is read back with the
                        // same serializer.
                        layout.SaveLayoutConfiguration(stream);
                        stream.Position = 0;
                        LayoutConfig newconfig = (LayoutConfig)xml.Deserialize(stream);
                        bool changed = false;
                        string localUid;
                        foreach (KeyValuePair<string, string> config in newconfig.configDictionary)
                        {
                            // Empty values are skipped. A differing value overwrites the stored
                            // one and marks a change, while a new key is added without marking
                            // one. Example: {A:1} merged with {A:2, B:3, C:empty} gives {A:2, B:3}
                            // and one ConfigChanged.
                            if (config.Value != null && config.Value.Length > 0)
                            {
                                if (configuration.configDictionary.TryGetValue(config.Key,out localUid))
                                {
                                    if (localUid != config.Value)
                                    {
                                        changed = true;
                                        configuration.configDictionary[config.Key] = config.Value;
                                    }
                                }
                                else
                                {
                                    configuration.configDictionary.Add(config.Key, config.Value);
                                }
                            }
                        }
                        if (changed && ConfigChanged != null)
                        {
                            ConfigChanged(this, new ConfigChangedEventArgs(true));
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failed read or merge is only logged; the layout is still hidden and
                        // disposed below.
                        Utils.Log(ex);
                    }
                    layout.HideForm();
                    layout.Dispose();
                    layout = null;
                }
                catch (Exception ex)
                {
                    // If hiding or disposing throws, one more dispose is tried, and the controls
                    // return to the Configure state with an error message.
                    if (layout != null)
                    {
                        try
                        {
                            layout.Dispose();
                        }
                        catch (Exception ex1)
                        {
                            Utils.Log(ex1);
                        }
                        layout = null;
                    }
                    Utils.Log(ex);
                    statusLabel.Text = "Error in Monitor deinitialization";
                    this.statusStrip.Refresh();
                    buttonLayoutConfigure.Text = "Configure";
                    buttonLayoutConfigure.Enabled = true;
                    buttonView.Enabled = true;
                    dataGridView.Enabled = true;
                    return;
                }

                buttonLayoutConfigure.Text = "Configure";
                buttonLayoutConfigure.Enabled = true;
                buttonView.Enabled = true;
                dataGridView.Enabled = true;
                this.statusLabel.Text = "Layout successfully deinitialized";
                statusStrip.Refresh();
            }
        }

        /// <summary>
        /// Commits a checkbox edit at once, so CellValueChanged fires on the click rather than when
        /// the cell loses focus.
        /// </summary>
        private void OnDirtyChanged(object sender, EventArgs e)
        {
 
            if (this.dataGridView.IsCurrentCellDirty)
            {
                this.dataGridView.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }

        }

        /// <summary>
        /// Toggles by the button's Text between opening the layout as the user chosen in the combo
        /// and hiding it.
        /// </summary>
        private void buttonView_Click(object sender, EventArgs e)
        {
            if (buttonView.Text == "View As:")
            {
                // Any layout still held is disposed first, and a failure there is only logged.
                if (layout != null)
                {
                    try
                    {
                        layout.Dispose();
                    }
                    catch (Exception ex)
                    {
                        Utils.Log(ex);
                    }
                    layout = null;
                }
                dataGridView.Enabled = false;
                buttonView.Enabled = false;
                buttonLayoutConfigure.Enabled = false;
                this.statusLabel.Text = "Initializing Layout...";
                this.statusStrip.Refresh();
                try
                {
                    MemoryStream stream = new MemoryStream();
                    LayoutUserConfig config = new LayoutUserConfig();
                    // The combo is a drop-down list, so the selection is one of the strings added
                    // in the constructor.
                    config.user = (string)comboUsers.SelectedItem;
                    if (config.user == defaultUser)
                    {
                        config.user = "";
                    }
                    // The user choice travels to the layout as a LayoutUserConfig document in
                    // memory, rewound before use.
                    LayoutConfigurator.xmlUser.Serialize(stream, config);
                    stream.Position = 0;
                    // Created without a configuration stream and started with Init rather than
                    // InitAdmin, with the user settings as the last argument.
                    layout = ((IGuiHelper)manager).CreateUserObject(layoutUid);
                    layout.Init(null, null, stream);
                    layout.ShowForm(this.ParentForm);
                    this.statusLabel.Text = "Layout initialized";
                    this.statusStrip.Refresh();
                }
                catch (Exception ex)
                {
                    // On any failure the partly created layout is disposed and all controls are
                    // re-enabled.
                    Utils.Log(ex);
                    if (layout != null)
                    {
                        try
                        {
                            layout.Dispose();
                        }
                        catch (Exception ex1)
                        {
                            Utils.Log(ex1);
                        }
                        layout = null;
                    }
                    this.statusLabel.Text = "Layout initialization failed";
                    this.statusStrip.Refresh();
                    buttonView.Enabled = true;
                    buttonLayoutConfigure.Enabled = true;
                    dataGridView.Enabled = true;
                    return;
                }

                // Only this button is re-enabled, now reading Hide; the grid and Configure stay
                // disabled while the preview is open.
                buttonView.Text = "Hide";
                buttonView.Enabled = true;
                this.statusLabel.Text = "Layout initialized";
                this.statusStrip.Refresh();
            }
            else
            {
                buttonView.Enabled = false;
                buttonLayoutConfigure.Enabled = false;
                statusLabel.Text = "Deinitializing Layout...";
                statusStrip.Refresh();
                try
                {
                    layout.HideForm();
                    layout.Dispose();
					layout = null;
				}
                catch ( Exception ex )
                {
                    // A failed hide or dispose still resets the controls to View As, and one more
                    // dispose is tried.
                    Utils.Log ( ex );
                    statusLabel.Text = "Error in Monitor deinitialization";
                    statusStrip.Refresh();
                    buttonView.Text = "View As:";
                    buttonView.Enabled = true;
                    buttonLayoutConfigure.Enabled = true;
                    dataGridView.Enabled = true;
                    if (layout != null)
                    {
                        try
                        {
                            layout.Dispose();
                        }
                        catch (Exception ex1)
                        {
                            Utils.Log(ex1);
                        }
                        layout = null;
                    }
                    return;
                }
                buttonView.Text = "View As:";
                buttonView.Enabled = true;
                buttonLayoutConfigure.Enabled = true;
                dataGridView.Enabled = true;
                this.statusLabel.Text = "Layout successfully deinitialized";
                statusStrip.Refresh();
            }
        }

        /// <summary>
        /// Only changes in column 0 re-evaluate the buttons and raise ConfigChanged with true;
        /// other columns are ignored.
        /// </summary>
        private void OnChanged(object sender, DataGridViewCellEventArgs e)
        {
            if ( e.ColumnIndex == 0 )
            {
                ProcessSelection();
                if (ConfigChanged != null)
                    ConfigChanged(this, new ConfigChangedEventArgs(true));
            }
        }

		#region IPageControl Members

		/// <summary>
		/// No work is tied to the host's start or stop.
		/// </summary>
		public void OnStop() {
		}
		public void OnStart() {
		}

		#endregion
	}
}
