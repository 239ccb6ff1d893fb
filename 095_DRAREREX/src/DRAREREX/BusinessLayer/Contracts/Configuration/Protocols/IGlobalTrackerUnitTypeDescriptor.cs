/*
 * A global tracker descriptor that holds map ids as one string and the available maps by Guid,
 * with a loaded flag. UpdateSources adds or removes a source by its flag, and MapCollectionChanged
 * reports Guids.
 */
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility;
using System;
using System.Collections.Generic;

namespace DRAREREX.BusinessLayer.Contracts.Configuration.Protocols
{
    public interface IGlobalTrackerUnitTypeDescriptor : IUnitTypeDescriptor
    {
        event DataEventHandler<IEnumerable<Guid>> MapCollectionChanged;

        string MapsIds { get; set; }
        IDictionary<Guid, string> AvailableMaps { get; set; }
        bool IsAvailableMapsLoaded { get; set; }

        void UpdateSources(IGlobalTrackerSourceUnitTypeDescriptor gtSource, bool addSource);
    }
}
