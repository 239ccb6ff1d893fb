using System.Linq;
using DRAREREX.System.Map.Contracts;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
    /// <summary>
    /// IMapScene's calls of the older marker controllers; a name no marker of the kind has changes nothing. A device
    /// node's state set goes to the entities that keep one (118's Entities.IDeviceNodeMarkerEntity); the current
    /// DeviceNodeMarkerEntity reads its states from its device instead.
    /// </summary>
    public partial class MapScene
    {
        public void SetMarkerTitleAndToolTip(string name, string title)
        {
            var entity = GetMarkerEntity(name);
            if (entity != null)
                entity.ToolTipInfo.Title = entity.Title = title;
        }

        public void UpdateDeviceNodeState(string name, DeviceNodeState state)
        {
            foreach (var entity in MarkerEntities.Where(entity => entity.Name == name).OfType<Contracts.Entities.IDeviceNodeMarkerEntity>())
                entity.State = state;
        }
    }
}
