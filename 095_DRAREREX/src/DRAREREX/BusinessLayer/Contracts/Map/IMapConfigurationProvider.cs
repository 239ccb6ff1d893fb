/*
 * Asynchronous source of map data. It returns whole maps, metadata-only maps, maps picked by id
 * and the map order, switches to a root container's domain, saves a changed map collection and
 * updates markers. Each asynchronous call takes a cancellation token. LoadMapImage is the only
 * synchronous member and returns one map's image directly.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Norvivio.Bl.Maps;
using DRAREREX.BusinessLayer.Contracts.Security;

namespace DRAREREX.BusinessLayer.Contracts.Map
{
    /// <summary>
    /// Provides map configuration.
    /// </summary>
    public interface IMapConfigurationProvider
    {
        Task<IMap[]> GetMapsAsync(CancellationToken token);
        Task<IMap[]> GetMapsMetaAsync(CancellationToken token);

        /// <summary>
        /// Returns maps for provided map ids.
        /// </summary>
        Task<IMap[]> GetMapsAsync(IEnumerable<string> mapIds, CancellationToken token);
        Task<Guid[]> GetMapsOrderAsync(CancellationToken token);
        MapImage LoadMapImage(Guid mapId);
        Task<IMap[]> SetCurrentDomainAsync(IRootContainer root, CancellationToken token);

        Task<ChangeMapsResponse> SaveMapCollectionAsync(ChangeMapsRequest changeRequest, CancellationToken token);

        Task<UpdateMarkersResponse> UpdateMarkersAsync(UpdateMarkersRequest updateRequest, CancellationToken token);
    }
}
