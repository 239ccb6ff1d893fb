/*
 * Pages through units similar to a configuration node, using unary ConfigurationService calls on
 * the BaseListIterator paging loop. Each page keeps only units with a non-empty Uid and stamps
 * them with the request's NodeName. It then renames video channels that share a parent, so that
 * the parent carries the node name.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Norvivio.Bl.Config;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configurator;
using DRAREREX.BusinessLayer.Contracts.DeadlineService;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.NblServices.Iterators
{
    internal class ListSimilarUnitsIterator : BaseListIterator<SimilarUnit, ListSimilarUnitsRequest, ListSimilarUnitsResponse> {
        public ListSimilarUnitsIterator(IBaseRootContainer root, ListSimilarUnitsRequest request, CancellationToken token) : base(root, request, token) {}

        protected override string NextPageToken => Response?.NextPageToken ?? string.Empty;

        protected override Task<ListSimilarUnitsResponse> Call(CancellationToken token) =>
            Root.Grpc.ExecuteAsync<ConfigurationService.ConfigurationServiceClient, ListSimilarUnitsResponse>(
                client => client.ListSimilarUnitsAsync(Request, null, Root.DeadlineService.Deadline(client, EServiceOpertions.Unknown), token));

        protected override void SetPageToken() { Request.PageToken = NextPageToken; }

        public override IReadOnlyList<SimilarUnit> Current { get {
            // Null units and units without a Uid are dropped, and the result is null when no
            // response has arrived. The filtering and renaming run again on every read.
            var units = Response?.SimilarUnits.Where(unit => !unit?.Uid.IsNullOrEmpty() ?? false)
                                              .Select(unit => {
                                                  unit.NodeName = Request.NodeName;
                                                  return unit;
                                              })
                                              .ToList();
            updateParentNodeForIpServers(units);
            return units;
        } }

        private void updateParentNodeForIpServers(IEnumerable<SimilarUnit> units) {
            if (units.IsNullOrEmpty()) return;
            // Only video channels whose parent Uid occurs more than once are changed. With two
            // channels under one parent, the parent takes the request's NodeName, and each
            // channel's NodeName becomes the parent's display id with name. A lone channel keeps
            // the request's NodeName.
            units.Where(unit => (UnitType)unit.Type == UnitType.VideoChannel)
                 .GroupBy(unit => unit.Parent.Uid)
                 .Where(group => group.Count() > 1)
                 .SelectMany(group => group.ToList())
                 .ForEach(unit => {
                     unit.Parent.NodeName = unit.NodeName;
                     unit.NodeName = unit.Parent.Identity.DisplayIdWithName;
                 });
        }
    }
}
