/*
 * Drives the replication progress panel on top of the shared archive action panel base. A
 * ReplicationProcessor from the service locator turns each request into an adapter, and the new
 * adapter becomes current and is shown. Errors go to the notification panel manager as
 * normal-priority messages.
 */
using DependencyInjector = DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Export;
using DRAREREX.Framework.Utility;
using System;
using System.Threading.Tasks;
using DRAREREX.System.Video.OpenGL.Export;
using DRAREREX.System.Video.Contracts.Export;
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.Contracts.Controllers;

namespace DRAREREX.System.Video.Controllers
{
    public class ReplicationPanelController : ArchiveActionPanelController<IReplicationPanel>
        , IReplicationPanelController
    {
        public ReplicationPanelController(IReplicationPanel replicationPanel) : base(replicationPanel)
        {
            ActionProcessor = DependencyInjector.ServiceLocator.GetInstance<ReplicationProcessor>();
            SubscribeToBaseEvents();
        }

        public async Task AddRequestAsync(IReplicationRequest request)
        {
            // The single request is wrapped in a one-element array. A null adapter means nothing
            // is added, shown or opened.
            var adapter = await ActionProcessor.CreateAdapterAsync(new IArchiveActionRequest[] { request });
            if (adapter == null) return;
            AddAdapter(adapter);
            CurrentAdapter = adapter;
            SetPanelInfo(CurrentAdapter);
            TryOpenPanel();
        }

        protected override void OnError(IArchiveActionProcessAdapter adapter, string message)
        {
            // The manager is resolved lazily on the first error and kept in the inherited property
            // for later errors.
            if (NotificationPanelManager == null)
                NotificationPanelManager = DependencyInjector.ServiceLocator.GetInstance<INotificationPanelManager>();
            // The localized prefix and the error text are joined with a space. The message is not
            // high priority and skips the access check.
            NotificationPanelManager.AddMessage(Framework.UI.LocalizableResources.StringResources.ReplicationPanel_ErrorMessage + " " + message, false);
            CloseMessage(adapter);
        }

        protected override void OnStopActionRequest()
        {
            CurrentAdapter.Stop();
            CloseMessage();
        }

        protected override void OnCompleted()
        {
            UpdateCurrentAdapter();
        }

        private string getReplicationInfo(IReplicationProcessAdapter adapter)
        {
            // The text depends on IsActionFinish, and both formats receive the archive's display
            // name.
            if (!adapter.IsActionFinish)
                return Framework.UI.LocalizableResources.StringResources.ReplicationPanel_ReplicationProgressFormat(
                    adapter.ActionRequest.Archive.Archive.DisplayName);

            return Framework.UI.LocalizableResources.StringResources.ReplicationPanel_ReplicationCompletedFormat(
                adapter.ActionRequest.Archive.Archive.DisplayName);
        }

        protected override void SetPanelInfo(IArchiveActionProcessAdapter adapter)
        {
            // Adapters of any other type leave the panel unchanged.
            if (!(adapter is IReplicationProcessAdapter processAdapter)) return;
            ActionPanel.Info = getReplicationInfo(processAdapter);
            ActionPanel.IsActionFinish = processAdapter.IsActionFinish;
            ActionPanel.Elapsed = processAdapter.ActionElapsed;
            SetCountMessagesInfo();
        }
    }
}
