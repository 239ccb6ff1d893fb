using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.Framework.UI.Contracts.GraphicControls.SystemToolbar;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.PermissionsConfigurationDialog;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.PermissionsConfigurationDialog
{
	/// <summary>
	/// Users, roles and directories in the tree; the main panel shows one property grid for a
	/// user, a directory or its synchronization, and four tabs of grids for a role (features,
	/// macros, devices or device groups, archives). The right-click menu adds and removes objects
	/// as the controller allows, and asks to synchronize a role with a directory.
	/// </summary>
	public class PermissionsConfigurationDialog : BaseConfigurationDialogWithDisplayableObjects, IPermissionsConfigurationDialog
	{
		private readonly PropertyGridContainer _objectGrid = PropertyGridContainer.Create();
		private readonly TabControl _roleTabs = new TabControl();
		private readonly PropertyGridContainer _roleFeaturesGrid = PropertyGridContainer.Create();
		private readonly PropertyGridContainer _macrosGrid = PropertyGridContainer.Create();
		private readonly PropertyGridContainer _deviceEntitiesGrid = PropertyGridContainer.Create();
		private readonly PropertyGridContainer _groupEntitiesGrid = PropertyGridContainer.Create();
		private readonly PropertyGridContainer _archiveEntitiesGrid = PropertyGridContainer.Create();
		private readonly RadioButton _devicesModeButton = new RadioButton();
		private readonly RadioButton _groupsModeButton = new RadioButton();
		private Control _shownControl;
		private CommandAvailabilityParameterObject _commandAvailability = CommandAvailabilityParameterObject.AllDisabled;

		public PermissionsConfigurationDialog(string skinId)
			: base(skinId, ConfigurationTabs.Permissions, BaseDialogFeatures.Default | BaseDialogFeatures.DragAndDrop)
		{
			Style = new PermissionsConfigurationDialogStyle();

			_objectGrid.Dock = DockStyle.Fill;
			_roleTabs.Dock = DockStyle.Fill;
			addRoleTab(StringResources.PermissionConfigurationDialog_RoleProperties, _roleFeaturesGrid);
			addRoleTab(StringResources.EntityPermissions_HeaderMacroPermissions, _macrosGrid);
			addRoleTab(StringResources.DeviceConfigurationDialog_Devices, createEntitiesPanel());
			addRoleTab(StringResources.ArchiveConfigurationDialog_LeftGroupTitle, _archiveEntitiesGrid);

			ServiceLocator.GetInstance<IWinFormControlAppearanceSetter>().SetAppearance(this);
		}

		public IPermissionsConfigurationDialogStyle Style { get; set; }

		/// <summary>
		/// Devices shows a role's rights per device, Folders per device group.
		/// </summary>
		public ConfigurationDialogShowMode ShowMode { get; private set; }

		public event EventHandler ShowModeChanged;

		public event EventHandler<KeyValueDataEventArgs<IDisplayableObject, ILdap>> SyncLdapForRoleRequested;

		public void UpdateCommandsAvailability(CommandAvailabilityParameterObject commandAvailability)
		{
			_commandAvailability = commandAvailability;
			SetObjectRemoveEnabled(isRemoveAllowed(SelectedObject));
		}

		public void SetApplyButtonText(string text)
		{
			ButtonApply.Text = text;
		}

		public void ShowControlsIfRoleSelected()
		{
			showControl(_roleTabs);
		}

		public void ShowControlsIfUserSelected()
		{
			showControl(_objectGrid);
		}

		public void ShowControlsIfUnassignedUserGroupSelected()
		{
			showControl(null);
		}

		/// <summary>
		/// The directory's settings are shown in the grid; the role list is what its descriptor
		/// offers for users it creates, so the grid needs nothing more.
		/// </summary>
		public void ShowControlsIfLdapSelected(ILdapTypeDescriptor ldap, IReadOnlyList<Pair<Guid, string>> availableRoles)
		{
			_objectGrid.SelectedObject = ldap;
			showControl(_objectGrid);
		}

		public void ShowControlsIfLdapAutoSynchronizationSettingsSelected(ILdapSynchronizationTypeDescriptor synchronization)
		{
			_objectGrid.SelectedObject = synchronization;
			showControl(_objectGrid);
		}

		public void UpdateUserPropertiesGrid(IBaseObjectDescriptor descriptor)
		{
			_objectGrid.SelectedObject = descriptor;
		}

		public void UpdateRoleFeaturesGrid(IRoleTypeDescriptor descriptor)
		{
			_roleFeaturesGrid.SelectedObject = descriptor;
		}

		public void UpdateMacrosGrid(IBaseObjectDescriptor descriptor)
		{
			_macrosGrid.SelectedObject = descriptor;
		}

		public void UpdateDeviceEntitiesGrid(IDeviceEntitiesTypeDescriptor descriptor)
		{
			_deviceEntitiesGrid.SelectedObject = descriptor;
		}

		public void UpdateGroupEntitiesGrid(IBaseObjectDescriptor descriptor)
		{
			_groupEntitiesGrid.SelectedObject = descriptor;
		}

		public void UpdateArchiveEntitiesGrid(IBaseObjectDescriptor descriptor)
		{
			_archiveEntitiesGrid.SelectedObject = descriptor;
		}

		public void ClearSelectedNodes()
		{
			TreeViewWithSearch.ClearSelectedNodes();
		}

		protected override string IconPathPrefix => "PermissionsConfiguration.";

		/// <summary>
		/// A creator node under the roles asks for a role, under the directories for a directory,
		/// and under a role or the users for a user.
		/// </summary>
		protected override bool TryGetCreatingDisplayableObjectType(IDisplayableObject parent, out DisplayableObjectType type)
		{
			switch (parent?.Type)
			{
				case DisplayableObjectType.RootRoles:
					type = DisplayableObjectType.RoleGroup;
					return true;
				case DisplayableObjectType.LdapSynchronization:
					type = DisplayableObjectType.LdapGroup;
					return true;
				case DisplayableObjectType.RootUsers:
				case DisplayableObjectType.Role:
					type = DisplayableObjectType.UserGroup;
					return true;
				default:
					type = DisplayableObjectType.None;
					return false;
			}
		}

		protected override void OnDisplayableObjectSelected(IDisplayableObject displayableObject)
		{
			base.OnDisplayableObjectSelected(displayableObject);
			SetObjectRemoveEnabled(isRemoveAllowed(displayableObject));
		}

		protected override void RefillContextMenu(TreeNode clickedNode)
		{
			var clicked = GetDisplayableObjectFrom(clickedNode);
			var items = LeftSideTreeView.TreeView.ContextMenu.MenuItems;
			switch (clicked?.Type)
			{
				case DisplayableObjectType.RootRoles:
					if (clicked.ChildCreationAvailable)
						items.Add(StringResources.PermissionConfigurationDialog_AddRoleMenuItem_Text, (s, e) => OnNewDisplayableObjectRequested(clicked, DisplayableObjectType.RoleGroup));
					break;
				case DisplayableObjectType.RootUsers:
					if (_commandAvailability.IsAddUserAllowed)
						items.Add(StringResources.PermissionConfigurationDialog_AddUserMenuItem_Text, (s, e) => OnNewDisplayableObjectRequested(clicked, DisplayableObjectType.UserGroup));
					break;
				case DisplayableObjectType.LdapSynchronization:
					if (_commandAvailability.IsAddLdapAllowed)
						items.Add(StringResources.PermissionConfigurationDialog_AddLdapMenuItem_Text, (s, e) => OnNewDisplayableObjectRequested(clicked, DisplayableObjectType.LdapGroup));
					break;
				case DisplayableObjectType.Role:
					if (_commandAvailability.IsAddUserAllowed)
						items.Add(StringResources.PermissionConfigurationDialog_AddUserMenuItem_Text, (s, e) => OnNewDisplayableObjectRequested(clicked, DisplayableObjectType.UserGroup));
					addSyncLdapMenuItem(items, clicked);
					if (_commandAvailability.IsRoleRemoveAllowed)
						items.Add(StringResources.PermissionConfigurationDialog_RemoveRoleMenuItem_Text, (s, e) => OnDisplayableObjectCollectionDeleted());
					break;
				case DisplayableObjectType.User:
					if (_commandAvailability.IsUserRemoveAllowed)
						items.Add(StringResources.PermissionConfigurationDialog_RemoveUserMenuItem_Text, (s, e) => OnDisplayableObjectCollectionDeleted());
					break;
				case DisplayableObjectType.Ldap:
					if (_commandAvailability.IsLdapRemoveAllowed)
						items.Add(StringResources.PermissionConfigurationDialog_RemoveLdapMenuItem_Text, (s, e) => OnDisplayableObjectCollectionDeleted());
					break;
			}
		}

		/// <summary>
		/// One sub-item per directory in the tree; choosing it asks to synchronize the role with it.
		/// </summary>
		private void addSyncLdapMenuItem(Menu.MenuItemCollection items, IDisplayableObject role)
		{
			var ldaps = getDisplayableObjects(LeftSideTreeView.TreeView.Nodes)
				.Where(o => o.Type == DisplayableObjectType.Ldap)
				.Select(o => (o.Descriptor as ILdapTypeDescriptor)?.Ldap)
				.Where(l => l != null)
				.ToList();
			if (ldaps.Count == 0)
				return;

			var syncItem = items.Add(StringResources.PermissionConfigurationDialog_SyncLdap);
			foreach (var ldap in ldaps)
			{
				var ldapToSync = ldap;
				syncItem.MenuItems.Add(ldap.Name, (s, e) => CallHelper.Call(this, SyncLdapForRoleRequested, new KeyValueDataEventArgs<IDisplayableObject, ILdap>(role, ldapToSync)));
			}
		}

		private IEnumerable<IDisplayableObject> getDisplayableObjects(TreeNodeCollection nodes)
		{
			foreach (TreeNode node in nodes)
			{
				var displayableObject = GetDisplayableObjectFrom(node);
				if (displayableObject != null)
					yield return displayableObject;
				foreach (var child in getDisplayableObjects(node.Nodes))
					yield return child;
			}
		}

		private bool isRemoveAllowed(IDisplayableObject displayableObject)
		{
			switch (displayableObject?.Type)
			{
				case DisplayableObjectType.Role:
					return _commandAvailability.IsRoleRemoveAllowed;
				case DisplayableObjectType.User:
					return _commandAvailability.IsUserRemoveAllowed;
				case DisplayableObjectType.Ldap:
					return _commandAvailability.IsLdapRemoveAllowed;
				default:
					return false;
			}
		}

		private void addRoleTab(string text, Control content)
		{
			content.Dock = DockStyle.Fill;
			var page = new TabPage(text);
			page.Controls.Add(content);
			_roleTabs.TabPages.Add(page);
		}

		/// <summary>
		/// Two radio buttons over the grids choose whether device or device-group rights are shown.
		/// </summary>
		private Control createEntitiesPanel()
		{
			_devicesModeButton.Text = StringResources.DeviceConfigurationDialog_Devices;
			_devicesModeButton.AutoSize = true;
			_devicesModeButton.Checked = true;
			_groupsModeButton.Text = StringResources.LayoutSelectorView_Thumbnail_VideocameraGroups;
			_groupsModeButton.AutoSize = true;
			_groupsModeButton.CheckedChanged += (s, e) => setShowMode(_groupsModeButton.Checked ? ConfigurationDialogShowMode.Folders : ConfigurationDialogShowMode.Devices);

			var modePanel = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
			modePanel.Controls.Add(_devicesModeButton);
			modePanel.Controls.Add(_groupsModeButton);

			_deviceEntitiesGrid.Dock = DockStyle.Fill;
			_groupEntitiesGrid.Dock = DockStyle.Fill;
			_groupEntitiesGrid.Visible = false;

			var panel = new Panel();
			panel.Controls.Add(_deviceEntitiesGrid);
			panel.Controls.Add(_groupEntitiesGrid);
			panel.Controls.Add(modePanel);
			return panel;
		}

		private void setShowMode(ConfigurationDialogShowMode showMode)
		{
			if (ShowMode == showMode)
				return;
			ShowMode = showMode;
			_deviceEntitiesGrid.Visible = showMode == ConfigurationDialogShowMode.Devices;
			_groupEntitiesGrid.Visible = showMode == ConfigurationDialogShowMode.Folders;
			CallHelper.Call(this, ShowModeChanged);
		}

		private void showControl(Control control)
		{
			if (_shownControl == control)
				return;
			if (_shownControl != null)
				MainPanel.Controls.Remove(_shownControl);
			_shownControl = control;
			if (control != null)
				MainPanel.Controls.Add(control);
		}
	}
}
