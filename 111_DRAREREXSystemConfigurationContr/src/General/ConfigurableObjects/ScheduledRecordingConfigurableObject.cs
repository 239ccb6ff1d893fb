/*
 * Scheduled recording page: all editing state lives in a ScheduledRecordingController built from
 * the time zone manager. This object delegates to that controller for the editing status, applying
 * changes and cancelling, and republishes the controller's EditingStatusChanged events as status
 * updates. The editor view is created on first request and stored on the controller.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.GeneralConfigurationDialog;
using DRAREREX.System.Configuration.Contracts;
using DRAREREX.BusinessLayer.Contracts.Services;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ScheduledRecording;

namespace DRAREREX.System.Configuration.Controllers.General.ConfigurableObjects
{
	public class ScheduledRecordingConfigurableObject : BaseConfigurableObject<IEnumerable<IScheduledRecordingZone>>, IGeneralSettingsConfigurableObject
	{
		private readonly IScheduledRecordingController _scheduledRecordingController;
		private readonly IUser _currentUser;
		
		private ScheduledRecordingConfigurableObject(ITimeZoneManager timeZoneManager, IUser currentUser)
			: base(new List<IScheduledRecordingZone>(), string.Empty, StringResources.ScheduledRecordingEditor_Caption, DisplayableObjectType.ScheduledRecording)
		{
			_currentUser = currentUser;
			_scheduledRecordingController = new ScheduledRecordingController(timeZoneManager);
			_scheduledRecordingController.EditingStatusChanged += scheduledRecordingController_EditingStatusChanged;
		}

		public static ScheduledRecordingConfigurableObject Create(ITimeZoneManager timeZoneManager, IUser currentUser)
		{
			return new ScheduledRecordingConfigurableObject(timeZoneManager, currentUser);
		}

		/// <summary>
		/// The controller alone decides whether there are changes.
		/// </summary>
		protected override EditingStatus HasChanges()
		{
			return _scheduledRecordingController.EditingStatus;
		}

		protected async override Task ProcessApplyChanges(IApplyChangesProgressTracker progressTracker)
		{
            Log.Debug($"ApplyChanges enter, IsModified = {IsModified()}");
            if (IsModified())
			{
                // With ConfigureAwait(false), UpdateEditingStatus may run on a thread-pool thread
                // rather than the caller's context.
                await _scheduledRecordingController.ApplyChanges().ConfigureAwait(false);
                UpdateEditingStatus();
			}
			Log.Debug("ApplyChanges exit.");
		}
		
		public override void CancelChanges()
		{
            Log.Debug($"CancelChanges enter, IsModified = {IsModified()}");
            if (IsModified())
			{
				_scheduledRecordingController.CancelChanges();
				UpdateEditingStatus();
			}
            Log.Debug("CancelChanges exit.");
        }

		public Control GetEditor()
		{
		    // Creates the view only when the controller has none, passes it the current user, and
		    // stores it on the controller so later calls return the same control.
		    return (Control)(_scheduledRecordingController.View ?? (_scheduledRecordingController.View = new ScheduledRecordingEditor { CurrentUser = _currentUser }));
		}

		public void ReleaseEditor()
		{
		}
        public override void Dispose()
        {
            // The controller is set in the constructor, so this branch detaches the handler,
            // disposes the controller and then disposes the base.
            if (_scheduledRecordingController != null)
            {
                _scheduledRecordingController.EditingStatusChanged -= scheduledRecordingController_EditingStatusChanged;
                _scheduledRecordingController.Dispose();
                base.Dispose();
            }
        }
        private void scheduledRecordingController_EditingStatusChanged(object sender, EventArgs e)
        {
            UpdateEditingStatus();
        }
    }
}
