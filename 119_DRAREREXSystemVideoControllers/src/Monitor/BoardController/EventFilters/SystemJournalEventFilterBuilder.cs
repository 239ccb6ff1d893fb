using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Norvivio.Bl.Events;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.BoardEventFilter;
using DRAREREX.System.Video.Contracts.Controls.Monitor.Board.EventFilters;

namespace DRAREREX.System.Video.Controllers.Monitor.BoardController.EventFilters
{
    /// <summary>
    /// Builds the event processor's filters: one group for each camera and access-control device of every root,
    /// keyed by a filter on the device itself, holding the camera's alert and arming filters.
    /// </summary>
    public static class SystemJournalEventFilterBuilder
    {
        public static Task<IDictionary<DeviceFiltersGroup, IList<IEventFilter>>> BuildEventFiltersAsync(IBusinessLayerProvider blProvider, CancellationToken token)
        {
            return Task.Run(() =>
            {
                IDictionary<DeviceFiltersGroup, IList<IEventFilter>> groups = new Dictionary<DeviceFiltersGroup, IList<IEventFilter>>();
                foreach (var root in blProvider.RootCollection.Roots.Items.Where(root => root.DomainComponentCollections != null))
                {
                    foreach (var camera in root.DomainComponentCollections.Cameras.Items.Where(camera => camera.Camera != null))
                    {
                        token.ThrowIfCancellationRequested();
                        var cameraRef = new ComponentRef { AccessPoint = camera.Name };
                        groups[new DeviceFiltersGroup(camera.Name, camera.DisplayId, camera.DisplayName, new PredefinedEventFilter(cameraRef))] = buildCameraFilters(cameraRef);
                    }

                    foreach (var device in root.DomainComponentCollections.AcfaComponents.Items)
                    {
                        token.ThrowIfCancellationRequested();
                        groups[new DeviceFiltersGroup(device.Name, device.DisplayId, device.DisplayName,
                            new PredefinedEventFilter(new ComponentRef { AccessPoint = device.Name }))] = new List<IEventFilter>();
                    }
                }

                return groups;
            }, token);
        }

        private static IList<IEventFilter> buildCameraFilters(ComponentRef cameraRef) => new List<IEventFilter>
        {
            new AlertSystemEventFilter(cameraRef, Alert.Types.EInitiatorType.AitUser),
            new AlertSystemEventFilter(cameraRef, Alert.Types.EInitiatorType.AitMacro),
            new CameraArmStateSystemEventFilter(cameraRef, CameraArmStateEvent.Types.ECameraArmState.CsArm),
            new CameraArmStateSystemEventFilter(cameraRef, CameraArmStateEvent.Types.ECameraArmState.CsDisarm)
        };
    }
}
