using System;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.SystemToolbar;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ProgrammingDialog;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.Programming
{
	/// <summary>
	/// The macros tab (111 ProgrammingController): the domains' macro groups in the tree; the main panel edits the
	/// selected macro (MacroActionsPanel) or script (ScriptPanel). The right-click menu adds a macro to the event and
	/// cyclic groups and removes a macro.
	/// </summary>
	public class ProgrammingDialog : BaseConfigurationDialogWithDisplayableObjects
	{
		/// <summary>
		/// The skin the system toolbar (171) names for this tab.
		/// </summary>
		public const string SKIN_ID = "MacrosConfigurationDialogSkin";

		private readonly MacroActionsPanel _macroPanel = new MacroActionsPanel();
		private readonly ScriptPanel _scriptPanel = new ScriptPanel();
		private readonly WidgetHolder _macroHolder;
		private readonly WidgetHolder _scriptHolder;

		public ProgrammingDialog()
			: base(SKIN_ID, ConfigurationTabs.Programming, BaseDialogFeatures.Default)
		{
			Style = new ProgrammingDialogStyle();

			_macroHolder = new WidgetHolder(_macroPanel, null) { Dock = DockStyle.Fill, Visible = false };
			_scriptHolder = new WidgetHolder(_scriptPanel, null) { Dock = DockStyle.Fill, Visible = false };
			MainPanel.Controls.Add(_macroHolder);
			MainPanel.Controls.Add(_scriptHolder);

			ServiceLocator.GetInstance<IWinFormControlAppearanceSetter>().SetAppearance(this);
		}

		public IProgrammingDialogStyle Style { get; set; }

		/// <summary>
		/// Shows the macro in the editor; null clears it and hides it.
		/// </summary>
		public void SetMacroDataSource(MacroDataSource dataSource)
		{
			_macroPanel.DataSource = dataSource;
			_macroHolder.Visible = dataSource != null;
		}

		/// <summary>
		/// Shows the script in the editor; null clears it and hides it.
		/// </summary>
		public void SetScriptDataSource(ScriptDataSource dataSource)
		{
			_scriptPanel.DataSource = dataSource;
			_scriptHolder.Visible = dataSource != null;
		}

		protected override void ButtonRemove_Click(object sender, EventArgs e)
		{
			OnDisplayableObjectCollectionDeleted();
		}

		protected override void OnDisplayableObjectSelected(IDisplayableObject displayableObject)
		{
			base.OnDisplayableObjectSelected(displayableObject);
			SetObjectRemoveEnabled(displayableObject?.Type == DisplayableObjectType.Macro);
		}

		protected override void RefillContextMenu(TreeNode clickedNode)
		{
			var clicked = GetDisplayableObjectFrom(clickedNode);
			var items = LeftSideTreeView.TreeView.ContextMenu.MenuItems;
			switch (clicked?.Type)
			{
				case DisplayableObjectType.EventRules:
				case DisplayableObjectType.CyclicRules:
					if (clicked.ChildCreationAvailable)
						items.Add(StringResources.Global_Create, (s, e) => OnNewDisplayableObjectRequested(clicked, DisplayableObjectType.Macro));
					break;
				case DisplayableObjectType.Macro:
					items.Add(StringResources.Global_Delete, (s, e) => OnDisplayableObjectCollectionDeleted());
					break;
			}
		}
	}
}
