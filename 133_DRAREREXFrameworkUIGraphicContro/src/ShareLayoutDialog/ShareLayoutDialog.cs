/*
 * Shows one row per layout share in a scrolling list and writes each row's edits back to its share
 * object. Bind clears the list and adds a LayoutSharingItem for every share, wiring its Changed
 * event to item_Changed. That handler rebuilds the share's settings from the row's check boxes and
 * time zone. Bind and OnClosed share the _cancellation field, so a new Bind or closing the dialog
 * stops a fill still in progress. Applying the skin sets layout constraints, then sizes the dialog
 * from the root pane and centers it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reactive.Disposables;
using System.Windows.Forms;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ControlToolbar;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ShareLayoutDialog;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.Dialog;
using DRAREREX.Framework.UI.GraphicControls.LayoutSelector;
using DRAREREX.Framework.UI.LocalizableResources;
using Norvivio.Bl.Tz;
using TimeZone = Norvivio.Bl.Tz.TimeZone;

namespace DRAREREX.Framework.UI.GraphicControls.ShareLayoutDialog
{
	public sealed class ShareLayoutDialog : BaseDialog, IShareLayoutDialog
	{
		#region Constants

		public const string SCROLL_PANEL_SKIN_ID = "{E58D1159-9F63-4CF6-A228-E0D30C717C62}";

		#endregion

		#region Fields

		private readonly IScrollPanel _scrollPanel;
		/// <summary>
		/// Token of the Bind call in progress; disposing it from a later Bind or from OnClosed
		/// makes the running loop break after its current row.
		/// </summary>
		private CancellationDisposable _cancellation;

		#endregion

		#region Constructor

		/// <summary>
		/// Конструктор
		/// </summary>
		/// <param name="factory"></param>
		/// <param name="renderer"></param>
		public ShareLayoutDialog(IUIControlsFactory factory, IGraphicControlRenderer renderer)
			: base(string.Empty, factory, renderer)
		{
			Caption = StringResources.MenuItem_RoleShare;
			_scrollPanel = factory.CreateScrollPanelWithBar(SCROLL_PANEL_SKIN_ID);
			_scrollPanel.IsMultipleColumnsSupported = false;
			_scrollPanel.ContainerWidthChanged +=
				delegate { _scrollPanel.ControlSize = new Size(_scrollPanel.ContainerWidth, 40); };
			ContentPanel.Controls.Add(_scrollPanel);
			Layer = factory.LayerFactory.GetTopLayer();
		}
		#endregion Constructor

		#region Properties

		/// <summary>
		/// Subtracted from the root pane size in updateDialogSize; a 1000x800 pane with a 100x80
		/// indent gives a 900x720 dialog.
		/// </summary>
		public Size IndentSize { get; set; }

		#endregion

		#region

		/// <param name="layoutShares"></param>
		/// <param name="timeZones"></param>
		public void Bind(IEnumerable<ILayoutShare> layoutShares, TimeZone[] timeZones)
		{
			_scrollPanel.RemoveAll();

			// Disposing the previous token makes an earlier Bind, still pumping messages, break at
			// its next check instead of adding rows to the new list.
			_cancellation?.Dispose();
			var cancellation = new CancellationDisposable();
			_cancellation = cancellation;

			int i = 0;
			// All of the shared roles.
			foreach (var sharedRole in layoutShares)
			{
				// Show a button for this shared role.
				var sharingItem = new LayoutSharingItem(timeZones);
				sharingItem.Text = sharedRole.Role.Name;
				sharingItem.Data = sharedRole;
				sharingItem.IsAllowEditChecked = sharedRole.AllowEdit;
				sharingItem.SelectedTZ = timeZones.FirstOrDefault(zone => zone.Id == sharedRole.Settings.TimeZone);//it can be null
				sharingItem.IsSharedChecked = sharedRole.IsShared;
				// Uses the current client width; later width changes are applied through
				// ContainerWidthChanged.
				sharingItem.Size = new Size(_scrollPanel.ClientSize.Width, 40);
				sharingItem.Changed += item_Changed;
				_scrollPanel.Add(sharingItem);

				i++;
				// Every tenth row the message queue is pumped so long lists keep the UI
				// responsive. Only then can a nested Bind or a close dispose the token, which is
				// checked right after.
				if (i % 10 == 0)
				{
					Application.DoEvents();
				}

				if (cancellation.IsDisposed)
				{
					break;
				}
			}
		}


		protected override void OnClosed(EventArgs args)
		{
			// Stops a Bind loop that is still adding rows when the dialog closes.
			_cancellation?.Dispose();
			base.OnClosed(args);
		}

		#endregion

		#region Overridden methods

		/// <summary>
		/// see <see cref="Design.Skins.Skin.Apply"/>
		/// </summary>
		protected override void OnSkinApplied()
		{
			// Constraints go in before the base applies the skin. Centering comes last because it
			// reads the final Width and Height.
			arrangeDialogControls();
			base.OnSkinApplied();

			NormalizeButtonsSize();
			updateDialogSize();
			setCenteredOnRootPane();
		}

		/// <summary>
		/// see <see cref="Contracts.GraphicControls.Dialog.IDialog.OnRootPaneSizeChanged"/>
		/// </summary>
		protected override void OnRootPaneSizeChanged()
		{
			updateDialogSize();
			base.OnRootPaneSizeChanged();
		}

		#endregion

		#region private methods

		/// <summary>
		/// Updates the dialog size.
		/// </summary>
		private void updateDialogSize()
		{
			IBaseRootPane rootPane = GetRootPane();
			// With an empty root pane size, the current dialog size is kept instead of being
			// derived from zero.
			if (rootPane.Size.IsEmpty)
			{
				return;
			}
			Size = rootPane.Size - IndentSize;
		}
		/// <summary>
		/// Manages dialog location.
		/// </summary>
		private void setCenteredOnRootPane()
		{
			ILayoutableControl rootPane = GetRootPane();
			// Example: a 1000x800 root pane and a 900x720 dialog give the location (50, 40).
			int locationX = rootPane.Width / 2 - Width / 2;
			int locationY = rootPane.Height / 2 - Height / 2;
			Location = new Point(locationX, locationY);
		}


		/// <summary>
		/// Handles the item Changed event.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void item_Changed(object sender, EventArgs e)
		{
			if (sender is LayoutSharingItem sharingItem)
			{
				if (sharingItem.Data is ILayoutShare sharedRole)
				{
					// Edit permission is kept only while the role is shared, so unchecking Shared
					// clears it even if Allow edit stays checked. With no selected zone, an empty
					// id is stored.
					bool allowEdit = sharingItem.IsSharedChecked && sharingItem.IsAllowEditChecked;
					string timeZoneId = sharingItem.SelectedTZ?.Id ?? "";
					sharedRole.Settings = new SharedRolesSettings(allowEdit, timeZoneId);
					sharedRole.IsShared = sharingItem.IsSharedChecked;
				}
			}
		}



		/// <summary>
		/// Arrange dialog controls. Add widgets to layouts.
		/// </summary>
		private void arrangeDialogControls()
		{
			ContentPanelLayout.SetConstraint(Edge.Top, _scrollPanel, 0, Edge.Top, ContentPanel);
			ContentPanelLayout.SetConstraint(Edge.Left, _scrollPanel, 0, Edge.Left, ContentPanel);
			ContentPanelLayout.SetConstraint(Edge.Right, _scrollPanel, 0, Edge.Right, ContentPanel);
			// The list ends 10 pixels above Cancel. Apply sits 5 pixels left of Cancel, and both
			// are bottom-aligned.
			ContentPanelLayout.SetConstraint(Edge.Bottom, _scrollPanel, -10, Edge.Top, CancelButton);
			ContentPanelLayout.SetConstraint(Edge.Bottom, CancelButton, 0, Edge.Bottom, ContentPanel);
			ContentPanelLayout.SetConstraint(Edge.Right, CancelButton, 0, Edge.Right, ContentPanel);
			ContentPanelLayout.SetConstraint(Edge.Bottom, ApplyButton, 0, Edge.Bottom, ContentPanel);
			ContentPanelLayout.SetConstraint(Edge.Right, ApplyButton, -5, Edge.Left, CancelButton);
		}

		#endregion private methods


	}
}
