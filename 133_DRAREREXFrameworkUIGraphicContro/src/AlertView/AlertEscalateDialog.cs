/*
 * Dialog that collects a role and a priority for escalating the alert named by AlertId.
 * InitControls fills the priority box with five levels, selects Normal, and adds the labels and
 * combo boxes to the content panel. BindRoles then fills the role box from the security manager.
 * The Apply button is enabled only while a non-empty role Guid is selected; this is rechecked
 * after each bind and each role pick. UpdateConstraint stacks the four controls vertically above
 * the separator and the buttons.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark;
using DRAREREX.Framework.UI.GraphicControls.Dialog;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.BusinessLayer.Utility;
using Norvivio.Bl.Events;

namespace DRAREREX.Framework.UI.GraphicControls.AlertView
{
  using Label = DRAREREX.Framework.UI.GraphicControls.UniversalControls.Label;
  public class AlertEscalateDialog : BaseContextDialog, IAlertEscalateDialog
  {
	/// <summary>
	/// Skin identifier passed to the base constructor.
	/// </summary>
	public const string SKIN_ID = "{E63E23A7-CAF9-45C3-918D-D9BD38E58E8E}";

	public AlertEscalateDialog(IUIControlsFactory factory, IGraphicControlRenderer renderer) : base(SKIN_ID, factory, renderer)
	{
	  Caption = StringResources.VideoChannelSubstrate_AlarmEscalateButton_ToolTipTitle;
	}

	/// <summary>
	/// Created in OnSkinApplied, so it stays null until a skin is applied; UpdateConstraint hands
	/// it to the separator and button constraints.
	/// </summary>
	private UniversalWidget _separator;

	/// <summary>
	/// Created without a parent; InitControls adds all four to ContentPanel.
	/// </summary>
	private readonly Label _roleLabel = new Label(null);
	private readonly Label _priorityLabel = new Label(null);
	private readonly ComboBox _roleComboBox = new ComboBox(null);
	private readonly ComboBox _priorityComboBox = new ComboBox(null);

	public Guid AlertId { get; set; }

	public EAlertPriority Priority
	{
	  // Unboxes the selected item's data; since InitControls selects Normal, this reads Normal
	  // until the user changes it.
	  get { return (EAlertPriority)_priorityComboBox.SelectedData; }
	}

	public Guid Role
	{
	  // Yields Guid.Empty when nothing is selected, the same value updateApplyButtonEnabled treats
	  // as no choice.
	  get { return _roleComboBox.SelectedData != null ? (Guid)_roleComboBox.SelectedData : Guid.Empty; }
	}

	public void BindRoles(ISecurityManager manager)
	{
	  // Each item shows the role name and carries its Sid, which Role later unboxes as a Guid;
	  // roles named "Operator" and "Admin" are listed Admin first.
	  _roleComboBox.CreateItems(manager.Roles.OrderBy(role => role.Name)
		.Select(role => new ItemDescription(role.Name, role.Sid)));

	  // New items can change the selection, so Apply is re-evaluated.
	  updateApplyButtonEnabled();
	}

	protected override void OnSkinApplied()
	{
	  base.OnSkinApplied();
	  _separator = CreateSeparator();
	}

	protected override void InitControls()
	{
	  base.InitControls();

	  _priorityLabel.Text = StringResources.BookmarkDialog_Priority;
	  _roleLabel.Text = StringResources.BookmarkDialog_Role;

	  _priorityComboBox.CreateItems(new[] {
		new ItemDescription(EAlertPriority.Critical.GetLocalizedText(), EAlertPriority.Critical),
		new ItemDescription(EAlertPriority.Major.GetLocalizedText(), EAlertPriority.Major),
		new ItemDescription(EAlertPriority.Normal.GetLocalizedText(), EAlertPriority.Normal),
		new ItemDescription(EAlertPriority.Minor.GetLocalizedText(), EAlertPriority.Minor),
		new ItemDescription(EAlertPriority.Info.GetLocalizedText(), EAlertPriority.Info) });
	  // A default ensures Priority always has a value even if the user never touches this box.
	  _priorityComboBox.SelectedData = EAlertPriority.Normal;
	  // Sized from their box and drop-down images (the content layout asks each control for its preferred size).
	  _roleComboBox.AutoSize = _priorityComboBox.AutoSize = true;
			
	  // Only the role choice gates Apply, so only the role box is hooked.
	  _roleComboBox.ItemSelected += roleComboBox_ItemSelected;

	  ContentPanel.Controls.Add(_roleLabel);
	  ContentPanel.Controls.Add(_roleComboBox);
	  ContentPanel.Controls.Add(_priorityLabel);
	  ContentPanel.Controls.Add(_priorityComboBox);

	  updateApplyButtonEnabled();
	}

	/// <summary>
	/// Intentionally empty: no control here changes visibility.
	/// </summary>
	protected override void UpdateControlsVisibility()
	{
	}

	protected override void UpdateConstraint()
	{
	  // Clears earlier constraints so repeated calls do not pile up conflicting ones.
	  ContentPanelLayout.DiscardConstraints();

	  // Vertical gaps: role label 5 below the panel top, role box 5 below it, priority label 5
	  // below that, priority box 5 below it, then the separator 10 below.
	  ContentPanelLayout.SetConstraint(Contracts.LayoutManager.Edge.Top, _roleLabel, 5, Contracts.LayoutManager.Edge.Top, ContentPanel);
	  ContentPanelLayout.SetConstraint(Contracts.LayoutManager.Edge.Left, _roleLabel, 0, Contracts.LayoutManager.Edge.Left, ContentPanel);
	  ContentPanelLayout.SetConstraint(Contracts.LayoutManager.Edge.Top, _roleComboBox, 5, Contracts.LayoutManager.Edge.Bottom, _roleLabel);
	  ContentPanelLayout.SetConstraint(Contracts.LayoutManager.Edge.Left, _roleComboBox, 0, Contracts.LayoutManager.Edge.Left, ContentPanel);
	  ContentPanelLayout.SetConstraint(Contracts.LayoutManager.Edge.Right, _roleComboBox, 0, Contracts.LayoutManager.Edge.Right, ContentPanel);

	  ContentPanelLayout.SetConstraint(Contracts.LayoutManager.Edge.Top, _priorityLabel, 5, Contracts.LayoutManager.Edge.Bottom, _roleComboBox);
	  ContentPanelLayout.SetConstraint(Contracts.LayoutManager.Edge.Left, _priorityLabel, 0, Contracts.LayoutManager.Edge.Left, ContentPanel);
	  ContentPanelLayout.SetConstraint(Contracts.LayoutManager.Edge.Top, _priorityComboBox, 5, Contracts.LayoutManager.Edge.Bottom, _priorityLabel);
	  ContentPanelLayout.SetConstraint(Contracts.LayoutManager.Edge.Left, _priorityComboBox, 0, Contracts.LayoutManager.Edge.Left, ContentPanel);
	  ContentPanelLayout.SetConstraint(Contracts.LayoutManager.Edge.Right, _priorityComboBox, 0, Contracts.LayoutManager.Edge.Right, ContentPanel);

	  SetSeparatorConstraint(_separator, _priorityComboBox, 10);
	  SetButtonsConstraint(_separator);
	}

	private void updateApplyButtonEnabled()
	{
	  // Both a null selection and Guid.Empty leave Apply disabled.
	  ApplyButton.IsEnabled = (_roleComboBox.SelectedData != null && (Guid)_roleComboBox.SelectedData != Guid.Empty);
	}

	void roleComboBox_ItemSelected(object sender, EventArgs e)
	{
	  updateApplyButtonEnabled();
	}
  }
}
