/*
 * Drives the speaker part of a device configuration dialog by wiring the dialog's speaker control
 * to the selected speaker object. Start attaches handlers for editing-status changes and the test
 * and stop-test buttons, and sets the captions and tooltips of both buttons. Stop detaches those
 * handlers, but only if the controller has started. Both button handlers release any held test
 * disposable. Device selection enables or disables both test components together, and it reports
 * remove and reset as unavailable.
 */
using System;
using DRAREREX.BusinessLayer.Configuration;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.System.Configuration.Controllers.Devices.SelectedObjectController
{
    public class SpeakerController : GridSupportedController
    {
        /// <summary>
        /// Holds a disposable tied to a speaker test. It is always disposed and set to null
        /// together, so a second release does nothing.
        /// </summary>
        private IDisposable _speakerDisposable;
        private readonly ISpeakerControl _speakerControl;
        private const string SPEAKER_TEST_ERROR = "[SpeakerController]:  Error occurred while testing speaker.";

        public SpeakerController(
            IRootConfigurableObject rootConfigurableObject,
            IDeviceConfigurationDialog view, 
            IDisplayableObject selectedObject)
            : base(rootConfigurableObject, view, selectedObject, view.SpeakerControl)
        {
            _speakerControl = view.SpeakerControl;
            
            // Checks through the base class that the selected object is a speaker; the same
            // view.SpeakerControl is also handed to the base constructor.
            CheckSelectedObject(DisplayableObjectType.Speaker);
        }

        public override void Start()
        {
            base.Start();
            updateTestEnable();
            // Stop detaches this handler and both button handlers, so any handler added here needs
            // a matching removal there.
            SelectedConfigurableObject.EditingStatusChanged += selectedConfigurableObject_OnEditingStatusChanged;
            _speakerControl.SetCaptionAndTooltipForTestButton(StringResources.DeviceConfiguration_TestNotifierButton_Text, StringResources.DeviceConfiguration_TestNotifierButton_ToolTip);
            _speakerControl.SetCaptionAndTooltipForStopTestButton(StringResources.DeviceConfiguration_StopTestSpeakerButton_Text, StringResources.DeviceConfiguration_StopTestSpeakerButton_ToolTip);
            _speakerControl.ObjectStopTestRequested += view_ObjectStopTestRequested;
            _speakerControl.ObjectTestRequested += view_ObjectTestRequested;
        }

        protected override void ProcessDeviceSelection()
        {
            // One value sets both flags, so an inactive component disables the test and stop-test
            // buttons together.
            _speakerControl.StopTestComponentEnabled = _speakerControl.TestComponentEnabled = IsComponentActivated();

            // Remove and reset are always reported as unavailable while a speaker is selected.
            View.UpdateCommandAvailability(getCommandsIfHostParent());
        }

        public override void Stop()
        {
            // Without this guard, a Stop before Start would detach handlers that were never
            // attached.
            if (!IsStarted)
            {
                return;
            }

            SelectedConfigurableObject.EditingStatusChanged -= selectedConfigurableObject_OnEditingStatusChanged;
            _speakerControl.ObjectStopTestRequested -= view_ObjectStopTestRequested;
            _speakerControl.ObjectTestRequested -= view_ObjectTestRequested;

            // The held disposable is released before base.Stop runs.
            removeTestSpeakerDisposableObject();
            base.Stop();
        }

        private void view_ObjectStopTestRequested(object sender, EventArgs e)
        {
            removeTestSpeakerDisposableObject();
        }

        private void view_ObjectTestRequested(object sender, EventArgs e)
        {
            // Any earlier test disposable is released first, and then the testing info shown on
            // the control is reset to an empty string.
            removeTestSpeakerDisposableObject();
            string deviceStatus = string.Empty;
            _speakerControl.SetObjectTestingInfo(deviceStatus);
        }
        private static CommandAvailabilityParameterObject getCommandsIfHostParent()
        {
            return new CommandAvailabilityParameterObject
            {
                IsDeviceRemoveEnabled = false,
                IsDeviceResetEnabled = false
            };
        }

        private void removeTestSpeakerDisposableObject()
        {
            // The null-conditional call makes this a no-op when nothing is held.
            _speakerDisposable?.Dispose();
            _speakerDisposable = null;
        }

        private void selectedConfigurableObject_OnEditingStatusChanged(object sender, EventArgs eventArgs)
        {
            // Only a return to Unchanged refreshes test enablement; all other status changes are
            // ignored.
            if (SelectedConfigurableObject.EditingStatus == EditingStatus.Unchanged)
            {
                updateTestEnable();
            }
        }

        private void updateTestEnable()
        {
        }
    }
}
