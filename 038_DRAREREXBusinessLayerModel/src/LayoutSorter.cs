using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.BaseUtils.Extensions;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.Model
{
    /// <summary>
    /// Utility class for sorting layouts with different sort modes:
    /// - ByName: Layouts are kept in the order they were passed in
    /// - ByNameWithHierarchy: Hierarchical sorting where groups come before layouts on the same level
    ///   
    /// Hierarchy separator: '\' character represents the path separator for nested layout groups
    /// </summary>
    public static class LayoutSorter
    {
        /// <summary>
        /// Separator character for hierarchical layout names (e.g., "Group\SubGroup\LayoutName")
        /// </summary>
        private const string LAYOUT_HIERARCHY_SEPARATOR = "\\";

        /// <summary>
        /// Sorts layouts according to the specified sort mode.
        /// </summary>
        /// <param name="layouts">Collection of layouts to sort</param>
        /// <param name="sortMode">Sort mode (ByName or ByNameWithHierarchy)</param>
        /// <param name="defaultLayoutId">Optional GUID of default layout that will be placed first (Guid.Empty = no default)</param>
        /// <returns>Sorted collection of layouts</returns>
        public static IEnumerable<ILayout> SortLayouts(
            IEnumerable<ILayout> layouts,
            LayoutSortMode sortMode,
            Guid defaultLayoutId = default(Guid))
        {
            // The input is copied so that removing the default layout never changes the caller's
            // collection.
            var layoutsList = layouts.ToList();
            
            // Quick exit: empty collection
            if (layoutsList.Count == 0)
            {
                return layoutsList;
            }

            // Separate default layout (will be added first)
            ILayout defaultLayout = null;
            // When the GUID is empty or matches no layout, the list is sorted unchanged and
            // nothing is placed first.
            if (defaultLayoutId != Guid.Empty)
            {
                // Only the first layout with the matching GUID is pulled out. Any later duplicates
                // stay and are sorted with the rest.
                defaultLayout = layoutsList.FirstOrDefault(l => l.LayoutGuid == defaultLayoutId);
                if (defaultLayout != null)
                {
                    // The default is removed before sorting so it cannot also appear in its sorted
                    // position.
                    layoutsList.Remove(defaultLayout);
                }
            }

            // Sort remaining layouts based on mode
            IEnumerable<ILayout> sortedLayouts = sortMode switch
            {
                LayoutSortMode.ByName => layoutsList,
                LayoutSortMode.ByNameWithHierarchy => SortByNameWithHierarchy(layoutsList),
                _ => layoutsList
            };

            // Place default layout first (if specified)
            if (defaultLayout != null)
            {
                // The default is placed first regardless of sort mode, ahead of any groups.
                sortedLayouts = new ILayout[] { defaultLayout }.Concat(sortedLayouts);
            }

            return sortedLayouts;
        }

        /// <summary>
        /// Sorts layouts by name with hierarchical grouping.
        /// 
        /// Sorting rules:
        /// 1. Groups come before layouts on the same hierarchy level (groups are marked with a "0\" prefix for priority)
        /// 2. Within hierarchy level: compare by name alphabetically
        /// 3. Single-level layouts sorted by name
        /// 4. Comparison is case-insensitive using the current culture
        /// </summary>
        /// <param name="layouts">Layouts to sort</param>
        /// <returns>Sorted layouts in hierarchical order</returns>
        private static IEnumerable<ILayout> SortByNameWithHierarchy(List<ILayout> layouts)
        {
            // Split each layout's display name by separator into parts
            var layoutsWithParts = layouts.Select(layout => new LayoutWithParts
            {
                Layout = layout,
                Parts = ((IFriendlyNamedObject)layout).DisplayName.SplitBySeparator(LAYOUT_HIERARCHY_SEPARATOR, false),
                FullName = ((IFriendlyNamedObject)layout).DisplayName
            }).ToList();

            // Identify all "group" paths: every proper prefix of a layout's path
            var groupPrefixes = new HashSet<string>(StringComparer.CurrentCultureIgnoreCase);
            // Single-part names add nothing here because the loop starts at 1 and stops before the
            // full length. Only paths that have children become groups.
            foreach (var item in layoutsWithParts)
            {
                for (int i = 1; i < item.Parts.Length; i++)
                {
                    var partialPath = string.Join(LAYOUT_HIERARCHY_SEPARATOR, item.Parts.Take(i));
                    groupPrefixes.Add(partialPath);
                }
            }

            // Sort: prioritize groups (prefix them with "0") before layouts (prefix with "1")
            // Then sort alphabetically by full hierarchical name
            return layoutsWithParts
                .OrderBy(item => GetHierarchicalSortKey(item.Parts, groupPrefixes), StringComparer.CurrentCultureIgnoreCase)
                .Select(item => item.Layout);
        }

        /// <summary>
        /// Creates a hierarchical sort key that ensures groups come before layouts on the same level.
        /// 
        /// Strategy: For each level in the hierarchy, check if the accumulated path is a group.
        /// Prefix group parts with "0" (high priority) and layout parts with "1" (low priority).
        /// This way, when sorting by string comparison, groups always come before siblings
        /// of the same depth, making the hierarchy work like a file system explorer.
        /// </summary>
        private static string GetHierarchicalSortKey(string[] parts, HashSet<string> groupPrefixes)
        {
            var result = new string[parts.Length];
            
            for (int i = 0; i < parts.Length; i++)
            {
                // A path counts as a group only if it is a proper prefix of some layout's parts. A
                // layout whose whole name equals a group path is also marked "0" at its last
                // level, so it sorts among the groups.
                var accumulated = string.Join(LAYOUT_HIERARCHY_SEPARATOR, parts.Take(i + 1));
                var isGroup = groupPrefixes.Contains(accumulated);
                // Each part gets its own "0" or "1" marker, so the order is decided level by
                // level. For example, with the group "A" and the layouts "A\B" and "C", the keys
                // are "0\A\1\B" and "1\C". Group A therefore sorts ahead of the plain entry C,
                // even though "C" would come after "A" anyway.
                result[i] = (isGroup ? "0" : "1") + LAYOUT_HIERARCHY_SEPARATOR + parts[i];
            }
            
            return string.Join(LAYOUT_HIERARCHY_SEPARATOR, result);
        }

        /// <summary>
        /// Helper method to get hierarchical path parts from a displayName.
        /// Useful for UI to extract parent groups and current layout name.
        /// </summary>
        /// <param name="displayName">Full layout display name</param>
        /// <returns>Array of path parts</returns>
        public static string[] GetHierarchyParts(string displayName)
        {
            return displayName.SplitBySeparator(LAYOUT_HIERARCHY_SEPARATOR, false);
        }

        /// <summary>
        /// Gets the final layout name from a hierarchical displayName.
        /// E.g., "A1\X1\X9" -> "X9"
        /// </summary>
        /// <param name="displayName">Full layout display name</param>
        /// <returns>The last part (final layout name)</returns>
        public static string GetFinalName(string displayName)
        {
            var parts = GetHierarchyParts(displayName);
            // Last() throws if the split yields no parts.
            return parts.Last();
        }

        /// <summary>
        /// Gets parent group paths from a hierarchical displayName.
        /// E.g., "A1\X1\X9" -> ["A1", "X1"]
        /// </summary>
        /// <param name="displayName">Full layout display name</param>
        /// <returns>Array of parent group parts</returns>
        public static string[] GetParentGroups(string displayName)
        {
            var parts = GetHierarchyParts(displayName);
            // A name with no separator has no parents, so an empty array is returned instead of
            // taking zero elements.
            if (parts.Length <= 1)
                return Array.Empty<string>();
            
            return parts.Take(parts.Length - 1).ToArray();
        }

        /// <summary>
        /// Helper class to store layout with its hierarchical parts for sorting
        /// </summary>
        private class LayoutWithParts
        {
            public ILayout Layout { get; set; }
            public string[] Parts { get; set; }
            public string FullName { get; set; }
        }
    }
}
