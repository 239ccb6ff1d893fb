/*
 * Builds a three-level select tree of heat-map zones: area-name groups, then region-name groups
 * inside each area, then the zones as leaves that carry their Id. Group nodes get no id and are
 * marked selected when any zone beneath them is selected; a leaf is selected only when its own Id
 * is. The tree is built eagerly, and enumeration yields the area nodes.
 */
using System.Collections.Generic;
using System.Linq;
using Drarerex.Analytics.DataAccess.Model;
using Drarerex.Analytics.DataAccess.Model.HeatMap;
using DRAREREX.Reporting.CustomerBehaviorPlugin.Models.Helpers;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Templating;
using DRAREREX.Utility;

namespace DRAREREX.Reporting.CustomerBehaviorPlugin
{
    public class SelectHeatMapSourceList : IEnumerable<SelectTreeItem2>
    {
        private const string areaNode = "area";
        private const string regionNode = "region";
        private const string detectorNode = "detector";

        private readonly IEnumerable<SelectTreeItem2> _treeItems;

        public SelectHeatMapSourceList(string zoneItemName, IEnumerable<Zone> zones, IEnumerable<int> selectedIds)
        {
            Guard.ArgumentNotNull(zones, "items");

            // Grouping is by name, so distinct areas with equal names merge. Zones lacking area
            // data land under the placeholder name. Every zone needs a HeatMapDetector here.
            var areaZoneGrouping = zones.GroupBy(zone => zone.GetAreaName());

            _treeItems = areaZoneGrouping.Select(areaGroup => new SelectTreeItem2
            {
                state = new Dictionary<string, bool> { { "selected", isSelected(areaGroup, selectedIds) } },
                text = areaGroup.Key,
                children = areaGroup
                    .GroupBy(areaZone => areaZone.GetRegionName())
                    .Select(regionGroup => new SelectTreeItem2
                    {
                        state = new Dictionary<string, bool> { { "selected", isSelected(regionGroup, selectedIds) } },
                        text = regionGroup.Key,
                        children = regionGroup
                            .Select(regionZone => new SelectTreeItem2
                            {
                                state = new Dictionary<string, bool> { { "selected", isSelected(regionZone, selectedIds) } },
                                text = regionZone.GetName(),
                                id = regionZone.Id.ToString()
                            })
                            .ToList()
                    })
                    .ToList()
            })
            .ToList();
        }

        public IEnumerator<SelectTreeItem2> GetEnumerator()
        {
            return _treeItems.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private static bool isSelected(Source item, IEnumerable<int> selectedIds)
        {
            // A null selectedIds leaves every node unselected.
            return selectedIds != null && selectedIds.Any(id => id == item.Id);
        }

        private static bool isSelected(IEnumerable<Source> zones, IEnumerable<int> selectedIds)
        {
            // A group counts as selected if any member matches; for example, selectedIds {5} marks
            // zone 5's leaf, its region node and its area node.
            return selectedIds != null && zones.Any(zone => selectedIds.Any(id => zone.Id == id));
        }
    }
}
