/*
 * Orders tree node items for display. Nulls come first, then items are sorted by a fixed rank for
 * the kind of node data. Within the same rank, they are sorted by a name-based comparison chosen
 * from the interfaces that both data objects implement.
 */
using System.Collections.Generic;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Views;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Folder;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.Nbl;
using DRAREREX.Framework.Utility;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.Macro
{
    public class TreeNodeItemComparer  : IComparer<TreeNodeItem>
    {
        public int Compare(TreeNodeItem x, TreeNodeItem y)
        {
            
            // A null item sorts before any non-null item, and two nulls are equal.
            if (ReferenceEquals(x, null))
            {
                if (ReferenceEquals(y, null)) return 0;
                return -1;
            }

            if (ReferenceEquals(y, null)) return 1;

            // Example: a folder (rank 0) against a camera (rank 1) compares as less and sorts
            // first, before any name is looked at.
            int xTypeId = getTypeId(x.Data);
            int yTypeId = getTypeId(y.Data);
            var typeComparing = xTypeId.CompareTo(yTypeId);
            if (typeComparing != 0) return typeComparing;

            // Cases are tried in order, and the first whose pattern both objects satisfy wins. If
            // none matches, typeComparing is already 0 here, so the items compare equal.
            switch (x.Data)
            {
                case IFriendlyNamedObject xFriendlyNamed when y.Data is IFriendlyNamedObject yFriendlyNamed:
                    return _friendlyNamedObjectComparer.Compare(xFriendlyNamed, yFriendlyNamed);

                case IFriendlyNamedComponent xModuleComponent when y.Data is IFriendlyNamedComponent yModuleComponent:
                    return compareByDisplayId(xModuleComponent.DisplayId, yModuleComponent.DisplayId, xModuleComponent.DisplayName, yModuleComponent.DisplayName);

                case IComponentIdentity xComponent when y.Data is IComponentIdentity yComponent:
                    return compareComponentIdentity(xComponent, yComponent);

                case IBaseComponent xComponentBase when y.Data is IBaseComponent yComponentBase:
                    return compareComponentIdentity(xComponentBase.Identity, yComponentBase.Identity);
            }

            return typeComparing;
        }

        private readonly FriendlyNamedObjectComparer _friendlyNamedObjectComparer = new FriendlyNamedObjectComparer();

        /// <summary>
        /// Display ids decide first. Only equal ids fall back to an ordinal, case-sensitive
        /// comparison of display names.
        /// </summary>
        private int compareByDisplayId(DisplayId xDisplayId, DisplayId yDisplayId, string xDisplayName, string yDisplayName)
        {
            var result = xDisplayId.CompareTo(yDisplayId);
            return result == 0 ? string.Compare(xDisplayName, yDisplayName, global::System.StringComparison.Ordinal) : result;
        }

        private int compareComponentIdentity(IComponentIdentity xComponent, IComponentIdentity yComponent)
        {
            return compareByDisplayId(xComponent.DisplayId, yComponent.DisplayId, xComponent.DisplayName, yComponent.DisplayName);
        }


        /// <summary>
        /// The order of cases matters because an object implementing several of these interfaces
        /// takes the first match. Data matching none of them, including null data, gets rank 10 and
        /// sorts last.
        /// </summary>
        private int getTypeId(object data)
        {
            switch (data)
            {
                case IFolder _:
                    return 0;
                case INblCamera _:
                    return 1;
                case INblCommonDevice _:
                    return 2;
                case IRay _:
                    return 3;
                case IRelay _:
                    return 4;
                case IComponentIdentity _:
                    return 5;
                default:
                    return 10;
            }
        }

    }
}
