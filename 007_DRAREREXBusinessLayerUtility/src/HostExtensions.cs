/*
 * Joins the holder's rays, relays, microphones and speakers into one lazily evaluated sequence of
 * equipment components, in that order.
 */
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using System.Collections.Generic;
using System.Linq;

namespace DRAREREX.BusinessLayer.Utility
{
    public static class HostExtensions
    {
        public static IEnumerable<IEquipmentComponent> GetComponents(this IEquipmentHolder holder)
        {
            return holder.Rays
                .Cast<IEquipmentComponent>()
                .Concat(holder.Relays)
                .Concat(holder.Microphones)
                .Concat(holder.Speakers);
        }
    }
}
