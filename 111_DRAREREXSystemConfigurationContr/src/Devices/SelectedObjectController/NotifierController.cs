/*
 * Lets the user test the selected notifier device (an audio monitor, speaker or email module) from
 * the device configuration dialog. Start labels the test button and subscribes to test requests,
 * and Stop unsubscribes that same handler, so the two calls must stay paired. A test request
 * disables the view and shows a "testing" message. It then picks a test by unit type: either a
 * direct speaker test, or an email sent over gRPC whose action state is polled until it leaves the
 * queue. Finally it shows a success or failure text and re-enables the view.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configurator;
using DRAREREX.Framework.Utility;
using Norvivio.Bl.Notifications;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Utility;
using EMailNotifier = Norvivio.Bl.Notifications.EMailNotifier;

namespace DRAREREX.System.Configuration.Controllers.Devices.SelectedObjectController
{
    public partial class NotifierController : GridSupportedController
    {
        /// <summary>
        /// Business object of the selected configurable object. Its Domain selects the root
        /// container, its Type selects the test, and its AccessPoint addresses the device in every
        /// request.
        /// </summary>
        private readonly IUnitTypeDescriptor _notifier;
        private readonly IBusinessLayerProvider _businessLayer;
        private readonly Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog.INotifierControl _notifierControl;
        /// <summary>
        /// Delay in milliseconds between action-state polls; with 50 attempts the delays alone add
        /// up to about 25 seconds before giving up.
        /// </summary>
        private const int ACTION_STATE_TIMEOUT = 500;
        private const int ACTION_STATE_MAX_ATTEMPT_COUNT = 50;

        public NotifierController(IRootConfigurableObject rootConfigurableObject, Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog.IDeviceConfigurationDialog view,
            IDisplayableObject selectedObject, IBusinessLayerProvider businessLayer)
            : base(rootConfigurableObject, view, selectedObject, view.NotifierControl)
        {
            _notifierControl = view.NotifierControl;
            _notifier = SelectedConfigurableObject.BusinessObject as IUnitTypeDescriptor;
            Guard.LogAndAssert(_notifier != null, "[NotifierController] Selected INotifier is null.");

            _businessLayer = businessLayer;
            checkSelectedObject();
        }

        public override void Start()
        {
            base.Start();
            _notifierControl.SetCaptionAndTooltipForTestButton(
                StringResources.DeviceConfiguration_TestNotifierButton_Text,
                StringResources.DeviceConfiguration_TestNotifierButton_ToolTip);
            // The handler is attached only when a business object exists; Stop checks the same
            // condition, so attach and detach stay balanced.
            if (SelectedConfigurableObject.BusinessObject != null)
	        {
                _notifierControl.ObjectTestRequested += view_ObjectTestRequested;
	        }
            // Clears any result text left over from an earlier test.
            _notifierControl.SetObjectTestingInfo("");
        }

        public override void Stop()
        {
            if (SelectedConfigurableObject.BusinessObject != null)
            {
                _notifierControl.ObjectTestRequested -= view_ObjectTestRequested;
            }
        }

        protected override void ProcessDeviceSelection()
        {
            var isIpServer = CheckBelongsToIpServer();
             // Removal is enabled for devices outside an IP server, or inside one when the storage
             // allows it; this method never disables removal itself.
             if (!isIpServer || (isIpServer && ConfigurationStorage.AllowIpServerChannelRemove))
             {
                View.SetObjectRemoveEnabled(true);
             }
            // The test button is enabled only when the unit's status is Active.
            _notifierControl.TestComponentEnabled = IsComponentActivated();
        }
 
        /// <summary>
        /// The result text starts as the failure message, so an exception caught below still leaves
        /// the failure text shown in the finally block.
        /// </summary>
        private async void view_ObjectTestRequested(object sender, EventArgs e)
        {
            string testInfo = StringResources.DeviceConfiguration_DeviceTestingFailedWithDetails;
            // The view stays disabled for the whole test; the finally block re-enables it even
            // after an exception.
            View.IsEnabled = false;
            try
            {
                _notifierControl.SetObjectTestingInfo(StringResources.DeviceConfiguration_TestNotifierInfo_Testing);

                IRootContainer root = _businessLayer.RootCollection.GetRoot(_notifier.Domain);

                // Unit types other than audio monitor, speaker and email module leave this false,
                // so the failure text is shown.
                bool isOK = false;
                if (_notifier.Type.In(UnitType.AudioMonitor, UnitType.Speaker))
                {
                    isOK = await testAudioMonitorAsync(root);
                }
                else if (_notifier is INotifierModuleUnitTypeDescriptor emailDescriptor && _notifier.Type == UnitType.EmailModule)
                {
                    isOK = await testEmailModuleAsync(root, emailDescriptor);
                }

                testInfo = isOK ? StringResources.DeviceConfiguration_TestNotifierInfo_SuccessfulOperation 
                                 : StringResources.DeviceConfiguration_DeviceTestingFailedWithDetails;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Can't send test notification");
            }
            finally
            {
                _notifierControl.SetObjectTestingInfo(testInfo);
                View.IsEnabled = true;
            }
        }

        /// <summary>
        /// Returns false only when TestAsync throws. An exception from GetSpeakerAsync reaches the
        /// event handler, which logs it and shows failure. The speaker is disposed when the method
        /// leaves.
        /// </summary>
        private async Task<bool> testAudioMonitorAsync(IRootContainer root)
        {
            using IMediaSourceSpeaker speaker = await root.DomainService.GetSpeakerAsync(_notifier.AccessPoint).ConfigureAwait(false);

            try
            {
                await speaker.TestAsync().ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Speaker test failed. Speaker AccessPoint: " + _notifier.AccessPoint);
                return false;
            }

            return true;
        }

        private async Task<bool> testEmailModuleAsync(IRootContainer root, INotifierModuleUnitTypeDescriptor notifierDescriptor)
        {
            // On the 460 branch nothing is sent and the test reports failure.
            if (NgpVersion.Is460Branch(root))
                return false;

            SendEMailRequest request = new()
            {
                AccessPoint = _notifier.AccessPoint,
                Message = StringResources.DeviceConfiguration_TestNotifier_TestMessageEMail,
                Subject = StringResources.DeviceConfiguration_TestNotifier_TestMessageSubject
            };
            // Every recipient configured on the descriptor receives the test message.
            request.Recipients.AddRange(notifierDescriptor.Recipients);
            // The send uses the Long deadline; the returned Guid names the queued server action
            // that is polled below.
            SendEMailResponse sendEmailResponse = await root.Grpc
                                                      .ExecuteAsync<
                                                           EMailNotifier.EMailNotifierClient, SendEMailResponse>(client =>
                                                           client.SendEMailAsync(request, deadline: root.DeadlineService.Deadline(client, BusinessLayer.Contracts.DeadlineService.EServiceOpertions.Long)))
                                                            .ConfigureAwait(false);

            string actionGuid = sendEmailResponse.Guid;

            // Ждем окончания отработки действия. Серверу на это потребуется определенное время.
            GetActionStateResponse.Types.EActionState action_state = GetActionStateResponse.Types.EActionState.InQueue;
            GetActionStateRequest actionStateRequest = new()
            {
                AccessPoint = _notifier.AccessPoint,
                Guid = actionGuid
            };

            // Stops as soon as the state is no longer InQueue, or after 50 attempts. Each poll
            // waits first, so the first check comes 500 ms after the send.
            for (int attempt = 0; action_state == GetActionStateResponse.Types.EActionState.InQueue && attempt < ACTION_STATE_MAX_ATTEMPT_COUNT; ++attempt)
            {
                await Task.Delay(ACTION_STATE_TIMEOUT).ConfigureAwait(false);

                action_state = (await root.Grpc.ExecuteAsync<
                                    EMailNotifier.EMailNotifierClient, GetActionStateResponse>(client =>
                                    client.GetActionStateAsync(actionStateRequest, deadline: root.DeadlineService.Deadline(client, BusinessLayer.Contracts.DeadlineService.EServiceOpertions.Short)))
                                    .ConfigureAwait(false)).ActionState;
            }

            // Any other final state, including one still InQueue after the last attempt, counts as
            // failure.
            return action_state == GetActionStateResponse.Types.EActionState.Finished;
        }
    }
}
