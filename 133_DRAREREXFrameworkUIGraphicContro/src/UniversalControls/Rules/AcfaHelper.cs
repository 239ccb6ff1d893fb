/*
 * Builds four lookup tables over a flat list of component adapters in one pass, keyed by parent
 * name, by group for root components, by node name and by group. It then sorts every list by
 * display id with name and stores the node names in sorted order. Callers get one AcfaIndexes
 * object and read its dictionaries directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    internal static class AcfaHelper
    {
        /// <summary>
        /// A component with several group ids is added to each of those groups' lists. ParentName
        /// and NodeName are used as dictionary keys, so neither may be null.
        /// </summary>
        public static AcfaIndexes BuildAcfaIndexes(IReadOnlyList<IAcfaComponentAdapter> acfaComponents)
        {
            var indexes = new AcfaIndexes
            {
                ChildrenByParent = new Dictionary<string, List<IAcfaComponentAdapter>>(),
                RootByGroup = new Dictionary<string, List<IAcfaComponentAdapter>>(),
                AcfasByNode = new Dictionary<string, List<IAcfaComponentAdapter>>(),
                AcfasByGroup = new Dictionary<string, List<IAcfaComponentAdapter>>()
            };

            foreach (var acfa in acfaComponents)
            {
                if (!indexes.ChildrenByParent.ContainsKey(acfa.ParentName))
                {
                    indexes.ChildrenByParent[acfa.ParentName] = new List<IAcfaComponentAdapter>();
                }

                indexes.ChildrenByParent[acfa.ParentName].Add(acfa);

                // An empty ParentName marks a root. Roots go into RootByGroup and also stay under
                // the empty key in ChildrenByParent.
                if (acfa.ParentName == string.Empty)
                {
                    foreach (var groupId in acfa.GroupIds)
                    {
                        if (!indexes.RootByGroup.ContainsKey(groupId))
                        {
                            indexes.RootByGroup[groupId] = new List<IAcfaComponentAdapter>();
                        }

                        indexes.RootByGroup[groupId].Add(acfa);
                    }
                }

                if (!indexes.AcfasByNode.ContainsKey(acfa.NodeName))
                {
                    indexes.AcfasByNode[acfa.NodeName] = new List<IAcfaComponentAdapter>();
                }

                indexes.AcfasByNode[acfa.NodeName].Add(acfa);

                foreach (var groupId in acfa.GroupIds)
                {
                    if (!indexes.AcfasByGroup.ContainsKey(groupId))
                    {
                        indexes.AcfasByGroup[groupId] = new List<IAcfaComponentAdapter>();
                    }

                    indexes.AcfasByGroup[groupId].Add(acfa);
                }
            }

            // Sorting runs once after all inserts rather than on each add. Every list ends up in
            // ordinal order, so "B1 x" comes before "a1 x".
            SortAcfaLists(indexes.ChildrenByParent.Values);
            SortAcfaLists(indexes.RootByGroup.Values);
            SortAcfaLists(indexes.AcfasByNode.Values);
            SortAcfaLists(indexes.AcfasByGroup.Values);
            // The node names are ordered with the default comparer, which is culture-aware, unlike
            // the ordinal sort applied to the lists.
            indexes.NodeNames = indexes.AcfasByNode.Keys.OrderBy(x => x).ToList();

            return indexes;
        }

        private static void SortAcfaLists(IEnumerable<List<IAcfaComponentAdapter>> lists)
        {
            foreach (var list in lists)
            {
                // Each adapter is cast to IFriendlyNamedComponent, so an adapter that doesn't
                // implement it throws InvalidCastException here.
                list.Sort((a, b) => string.Compare(((IFriendlyNamedComponent)a).DisplayIdWithName, ((IFriendlyNamedComponent)b).DisplayIdWithName, StringComparison.Ordinal));
            }
        }

        /// <summary>
        /// Holds the result of BuildAcfaIndexes. NodeNames is filled only after the four
        /// dictionaries are complete.
        /// </summary>
        public class AcfaIndexes
        {
            public Dictionary<string, List<IAcfaComponentAdapter>> ChildrenByParent { get; set; }
            public Dictionary<string, List<IAcfaComponentAdapter>> RootByGroup { get; set; }
            public Dictionary<string, List<IAcfaComponentAdapter>> AcfasByNode { get; set; }
            public Dictionary<string, List<IAcfaComponentAdapter>> AcfasByGroup { get; set; }
            public List<string> NodeNames { get; set; }
        }
    }
}
