/*
 * Turns the bottom toolbar's resolve and escalate requests for the selected video channel into
 * AlertResolved and AlertEscalated events. When needed, it first opens a comment or escalation
 * dialog. The toolbar events feed resolveAlert and resolveEscalate, and each returns early unless
 * the channel's view is attached to a root pane. When commentRequired holds, the severity is
 * parked in _severity and the event waits until the comment dialog closes with OK and non-empty
 * notes. Each dialog's Closed handler disposes that dialog in a finally block, and Dispose closes
 * any open dialog and detaches from the toolbar.
 */
using System;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Extensions;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Substrate;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using System.Windows.Forms;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.LogicalObjects;
using DRAREREX.BusinessLayer.Utility;
using static Norvivio.Bl.Events.AlertState;

namespace DRAREREX.System.Video.Controls.Monitor
{
	public class AlertCommentController : IDisposable
	{
		private readonly IGraphicControlsFactory _controlsFactory;

		private readonly ISubstrateBottomToolbar _alertSubstrateToolbar;

		private IVideoChannel _channel;
		/// <summary>
		/// Holds the severity waiting for a comment between resolveAlert and commentDialog_Closed,
		/// where Unknown means nothing is pending. SetSelectedChannel resets it, so a comment
		/// dialog that closes after a channel switch raises nothing.
		/// </summary>
		private Types.ESeverity _severity;
		
		private IAlertEscalateDialog _escalateDialog;
		private IAlarmCommentDialog _commentDialog;

		public AlertCommentController(IGraphicControlsFactory factory, ISubstrateBottomToolbar alertSubstrateToolbar)
		{
			_controlsFactory = Guard.ArgumentNotNull(factory, "factory");
			_alertSubstrateToolbar = Guard.ArgumentNotNull(alertSubstrateToolbar, "alertSubstrateToolbar");

			_alertSubstrateToolbar.AlertResolved += substrate_AlertResolved;
			_alertSubstrateToolbar.AlertEscalated += substrate_AlertEscalated;
		}

		/// <summary>
		/// Data pairs the severity with the comment text, which is an empty string when no comment
		/// dialog was needed.
		/// </summary>
		public event DataEventHandler<Pair<Types.ESeverity, string>> AlertResolved;
		public event DataEventHandler<IAlertEscalate> AlertEscalated;

		public void Dispose()
		{
			closeEscalateDialog();
			closeCommentDialog();

			_alertSubstrateToolbar.AlertResolved -= substrate_AlertResolved;
			_alertSubstrateToolbar.AlertEscalated -= substrate_AlertEscalated;
		}

		public void SetSelectedChannel(IVideoChannel channel)
		{
			_severity = Types.ESeverity.Unknown;
			_channel = channel;
		}

		private void substrate_AlertEscalated(object sender, EventArgs e)
		{
			resolveEscalate();
		}
		private void substrate_AlertResolved(object sender, DataEventArgs<Types.ESeverity> e)
		{
			resolveAlert(e.Data);
		}

		private void resolveEscalate()
		{
			IVideoChannelView view = _channel?.View;
			if (view?.GetRootPane() == null)
			{
				return;
			}

			// Any earlier escalation dialog is disposed before a new one is made, so
			// _escalateDialog holds at most one.
			closeEscalateDialog();

			// Escalation needs an alert in the camera's zone that the current user is processing,
			// a non-empty camera and a security manager for the camera's domain. If any of these
			// is missing, no dialog opens and nothing is raised.
			IAlert currentUserAlert = _channel?.Camera?.Zone?.ProcessedByCurrentUserAlert;
			var provider = ServiceLocator.GetInstanceOrDefault<IBusinessLayerProvider>();
			if (currentUserAlert != null &&
				provider != null &&
				!_channel.Camera.IsEmpty &&
				provider.RootCollection != null)
			{
				var securityManager = provider.RootCollection
					.GetRoot(_channel.Camera.Domain)?.SecurityManager;

				if (securityManager != null)
				{
					_escalateDialog = _controlsFactory.CreateAlertEscalateDialog();
					_escalateDialog.Closed += escalateDialog_Closed;
					_escalateDialog.AlertId = currentUserAlert.Id;
					_escalateDialog.BindRoles(securityManager);
					_escalateDialog.ShowOver(view);
				}
			}
		}
		private void resolveAlert(Types.ESeverity severity)
		{
			IVideoChannelView view = _channel?.View;
			if (view?.GetRootPane() == null)
			{
				return;
			}
			
			if (commentRequired(severity))
			{
				_severity = severity;

				_commentDialog = _controlsFactory.CreateAlertCommentDialog();
				_commentDialog.Closed += commentDialog_Closed;
				_commentDialog.ShowOver(view);
				_commentDialog.SetFocusOnText();
			}
			else
			{
				// With no comment required, the event is raised at once with an empty comment and
				// nothing stays pending.
				onAlertResolved(severity);
				_severity = Types.ESeverity.Unknown;
			}

			// Playback speed goes back to the channel default in both branches, whether or not a
			// dialog was opened.
			_channel.CurrentPlaySpeed = _channel.DefaultPlaySpeed;
		}

		private void escalateDialog_Closed(object sender, EventArgs e)
		{
			if (_escalateDialog == null)
			{
				return;
			}

			try
			{
				if (_escalateDialog.DialogResult == DialogResult.OK)
				{
					var provider = ServiceLocator.GetInstanceOrDefault<IBusinessLayerProvider>();
					// An AlertEscalate is built only for a chosen role other than Guid.Empty and
					// an available main security manager. Its id, role and priority are copied
					// from the dialog before the finally block disposes it.
					if (_escalateDialog.DialogResult == DialogResult.OK && 
						_escalateDialog.Role != Guid.Empty && 
						provider != null && 
						provider.MainSecurityManager != null)
					{
						var ev = new AlertEscalate
						{
							AlertId = _escalateDialog.AlertId,
							Role = _escalateDialog.Role,
							Priority = _escalateDialog.Priority
						};

						CallHelper.Call(AlertEscalated, this, ev);
					}
				}
			}
			finally
			{
				closeEscalateDialog();
			}
		}
		private void commentDialog_Closed(object sender, EventArgs e)
		{
			if (_commentDialog == null)
			{
				return;
			}

			try
			{
				// Cancel, empty notes or no pending severity all end without raising
				// AlertResolved, and the finally block still disposes the dialog.
				if (_commentDialog.DialogResult != DialogResult.OK ||
					_commentDialog.Notes.IsNullOrEmpty() ||
					_severity == Types.ESeverity.Unknown)
				{
					return;
				}

				onAlertResolved(_severity, _commentDialog.Notes);
				_severity = Types.ESeverity.Unknown;
			}
			finally
			{
				closeCommentDialog();
			}
		}

		private void closeEscalateDialog()
		{
			if (_escalateDialog == null)
			{
				return;
			}

			// Detaching Closed before Dispose stops this controller from reacting to the dialog
			// once teardown starts. Setting the field to null makes repeated calls do nothing.
			_escalateDialog.Closed -= escalateDialog_Closed;
			_escalateDialog.Dispose();
			_escalateDialog = null;
		}
		private void closeCommentDialog()
		{
			if (_commentDialog == null)
			{
				return;
			}

			_commentDialog.Closed -= commentDialog_Closed;
			_commentDialog.Dispose();
			_commentDialog = null;
		}

		private void onAlertResolved(Types.ESeverity severity, string comment = "")
		{
			CallHelper.Call(AlertResolved, this, new Pair<Types.ESeverity, string>(severity, comment));
		}

		/// <summary>
		/// A comment is asked for only when the channel has a bookmark controller and the zone has
		/// an alert processed by the current user, which then decides per severity. In every other
		/// case the result is false and the resolution is raised at once.
		/// </summary>
		private bool commentRequired(Types.ESeverity severity)
		{
			if (_channel?.BookmarkController == null ||
				_channel?.Camera?.Zone?.ProcessedByCurrentUserAlert == null)
			{
				return false;
			}

			return _channel.Camera.Zone.ProcessedByCurrentUserAlert.CommentRequired(severity);
		}
	}
}
