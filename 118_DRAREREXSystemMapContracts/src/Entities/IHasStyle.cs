/*
 * Lets an entity hand out its billboard style through GetStyle.
 */
using DRAREREX.System.Map.Contracts.Entities.IpDeviceEquipment;

namespace DRAREREX.System.Map.Contracts.Entities
{
    public interface IHasStyle
    {
        IBillboardStyle GetStyle();
    }
}
