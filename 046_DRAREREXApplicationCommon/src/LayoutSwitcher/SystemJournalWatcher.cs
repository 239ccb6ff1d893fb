/*
 * Turns actions on journal messages into open-camera requests. The constructor subscribes to the
 * system toolbar's DialogOpened event. When the journal tab's dialog first opens, the handler
 * keeps its controller and subscribes to MessageActionRequested. Each action with a usable camera
 * then raises OpenCameraRequested in best view at the message's archive place, with the
 * layouts-tab flag set. Dispose removes both subscriptions.
 */
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts.GraphicControls.SystemToolbar;
using DRAREREX.Framework.Utility;
using DRAREREX.BusinessLayer.Contracts.Journals;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.System.Configuration.Contracts;
using DRAREREX.System.Configuration.Contracts.SystemJournal;
using DRAREREX.Application.Common.FormExtenders;

namespace DRAREREX.Application.Common.LayoutSwitcher
{
    public class SystemJournalWatcher : BaseLayoutSwitcherWatcher
    {
        /// <summary>
        /// Null until the journal dialog is first opened; after that it is never cleared.
        /// </summary>
        private IJournalsController _journalsController;

        private readonly FormExtenders.TopPanelExtender _topPanelExtender;

        public SystemJournalWatcher(FormExtenders.TopPanelExtender topPanelExtender)
        {
            _topPanelExtender = Guard.ArgumentNotNull(topPanelExtender, nameof(topPanelExtender));

            _topPanelExtender.SystemToolbarController.DialogOpened += systemToolbarController_DialogOpened;
        }

        public override void Dispose()
        {
            base.Dispose();

            // The journal handler exists only if the journal dialog was opened at least once.
            if (_journalsController != null)
            {
                _journalsController.MessageActionRequested -= journalsControllerMessageActionRequested;
            }
            _topPanelExtender.SystemToolbarController.DialogOpened -= systemToolbarController_DialogOpened;
        }

        private void systemToolbarController_DialogOpened(object sender, DataEventArgs<Pair<IConfigurationController, ConfigurationTabs>> e)
        {
            // Attaching only the first time keeps a second journal opening from adding a duplicate
            // handler; other tabs are ignored.
            if (_journalsController != null || e.Data.Second != ConfigurationTabs.EJournal)
            {
                return;
            }

            // The cast throws InvalidCastException if the journal tab's controller is not an
            // IJournalsController.
            _journalsController = (IJournalsController)e.Data.First;
            _journalsController.MessageActionRequested += journalsControllerMessageActionRequested;
        }

        private void journalsControllerMessageActionRequested(object sender, KeyValueDataEventArgs<ICameraAdapter, IJournalMessage> e)
        {
            // Messages with no camera, or an empty one, open nothing.
            if (e.Key == null
                || e.Key.IsEmpty)
            {
                return;
            }
            Log.Debug($"SwitchToMonitorModeRequested event args: EventLocalDateTime={e.Value.EventLocalDateTime}, CameraName = {e.Key.Identity.DisplayId}, PlaceInArchive = {e.Value.EventPlaceInArchive}");

            // No monitor number is passed, so the request carries the default of 0.
            OnOpenCameraRequested(e.Key, OpenCameraViewMode.BestView, e.Value.EventPlaceInArchive, ensureLayoutTabOpened: true);
        }
    }
}
