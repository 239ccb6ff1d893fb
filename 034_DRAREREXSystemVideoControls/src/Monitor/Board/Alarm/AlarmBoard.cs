using System;
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.BusinessLayer.LogicalObjects;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Dialog;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Controls.Monitor.Board;
using DRAREREX.System.Video.Contracts.Controls.Monitor.Board.Alarm;
using Norvivio.Bl.Events;
using DependencyInjector = DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.System.Video.Controls.Monitor.Board.Alarm
{
	public class AlarmBoard : ScrollBoard, IAlarmBoard
	{
		private IAlarmCommentDialog _commentDialog;
		private IAlertEscalateDialog _escalateDialog;

		public AlarmBoard(string skinId, IGraphicControlRenderer renderer, IGraphicControlsFactory controlsFactory)
			: base(skinId, renderer, controlsFactory)
		{ }

		public override void Dispose()
		{
			CloseCommentDialog();
			closeEscalateDialog();
			base.Dispose();
		}

		#region Implementation of IBaseBoard

		/// <summary>
		/// The board offers a single view state, Standard.
		/// </summary>
		public override BoardViewState ViewState { get { return BoardViewState.Standard; } }

		public override IEnumerable<BoardViewState> GetAllowedBoardViewStates()
		{
			return new [] {BoardViewState.Standard};
		}

		#endregion

		#region Implementation of IAlarmBoard

		public event DataEventHandler<string> AddCommentRequested;
		public event DataEventHandler<IAlertEscalate> EscalateRequested;
		public event EventHandler CloseDialogRequested;

		public bool IsDialogActive
		{
			// A dialog counts as active only while its field is set, it has a parent and it is
			// visible. A closed comment dialog stays in its field, so the Parent and IsVisible
			// checks decide.
			get { return (_commentDialog != null && _commentDialog.Parent != null && _commentDialog.IsVisible) || (_escalateDialog != null && _escalateDialog.Parent != null && _escalateDialog.IsVisible); }
		}

		public void ShowCommentDialog()
		{
			var rootPane = GetRootPane();
			// Without a root pane the dialog has nowhere to appear, so the call does nothing and
			// keeps any existing dialog.
			if (rootPane == null) return;
			
			// Any earlier comment dialog is unhooked and disposed before the new one replaces it.
			closeCommentDialog();
			
			_commentDialog = ControlsFactory.CreateAlertCommentDialog();
			_commentDialog.Closed += commentDialog_Closed;
			_commentDialog.ShowMiddleCenter(rootPane);
			_commentDialog.SetFocusOnText();
		}
			
		public void ShowEscalateDialog(IAlarmView alarmView)
		{
			var rootPane = GetRootPane();
			if (rootPane == null) return;
			
			// The previous escalate dialog is closed even if the checks below then stop a new one
			// from opening.
			closeEscalateDialog();
			var blProvider = DependencyInjector.ServiceLocator.GetInstanceOrDefault<IBusinessLayerProvider>();
			// Showing the dialog needs the business layer, a non-empty camera adapter on the alarm
			// and a root collection. The root is found by the camera's domain, and its security
			// manager supplies the roles.
			if (blProvider != null && !alarmView.Alarm.CameraAdapter.IsEmpty && blProvider.RootCollection!=null)
			{
				var root = blProvider.RootCollection.GetRoot(alarmView.Alarm.CameraAdapter.Domain);
				var securityManager = root?.SecurityManager;
				// With no root or no security manager for that domain, no dialog is shown.
				if (securityManager == null) return;

				_escalateDialog = ControlsFactory.CreateAlertEscalateDialog();
				_escalateDialog.Closed += escalateDialog_Closed;

				_escalateDialog.AlertId = alarmView.Alarm.Alert.Id;
				_escalateDialog.BindRoles(securityManager);
				_escalateDialog.ShowMiddleCenter(rootPane);
			}
		}

		public void CloseCommentDialog()
		{
			closeCommentDialog();
		}

		private void onCloseDialogRequested()
		{
			CallHelper.Call(CloseDialogRequested, this);
		}

		private void commentDialog_Closed(object sender, EventArgs e)
		{
			if (_commentDialog == null) return;

			// The comment dialog is not disposed here. It stays in the field until the next
			// ShowCommentDialog, CloseCommentDialog or Dispose.
			if (_commentDialog.DialogResult == global::System.Windows.Forms.DialogResult.OK)
			{
				onCommentAddRequested(_commentDialog.Notes);
			}

			onCloseDialogRequested();
		}

		private void escalateDialog_Closed(object sender, EventArgs e)
		{
			if (_escalateDialog == null) return;

			try
			{
				if (_escalateDialog.DialogResult == global::System.Windows.Forms.DialogResult.OK)
				{
					var blProvider = DependencyInjector.ServiceLocator.GetInstanceOrDefault<IBusinessLayerProvider>();
					// Guid.Empty means no role was chosen, so no escalation is raised; the main
					// security manager must also be present.
					if (_escalateDialog.DialogResult == global::System.Windows.Forms.DialogResult.OK && _escalateDialog.Role != Guid.Empty && blProvider != null && blProvider.MainSecurityManager!=null)
					{
						CallHelper.Call(EscalateRequested, this,
							new AlertEscalate()
							{
								AlertId = _escalateDialog.AlertId,
								Role = _escalateDialog.Role,
								Priority = _escalateDialog.Priority,
							});
					}
				}
			}
			finally
			{
				// The escalate dialog is unhooked and disposed even if an EscalateRequested
				// handler throws. In that case the exception skips the CloseDialogRequested call
				// below.
				closeEscalateDialog();
			}

			onCloseDialogRequested();
		}

		private void onCommentAddRequested(string comment)
		{
			CallHelper.Call(AddCommentRequested, this, comment);
		}

		private void closeCommentDialog()
		{
			if (_commentDialog == null)
				return;
			// Unhooking before Dispose keeps any later Closed event from reaching this board.
			_commentDialog.Closed -= commentDialog_Closed;

			_commentDialog.Dispose();
			_commentDialog = null;
		}
		
		private void closeEscalateDialog()
		{
			if (_escalateDialog == null)
				return;
			_escalateDialog.Closed -= escalateDialog_Closed;

			_escalateDialog.Dispose();
			_escalateDialog = null;
		}

		#endregion
	}
}
