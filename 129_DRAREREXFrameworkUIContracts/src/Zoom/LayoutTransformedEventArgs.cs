/*
 * Event data that pairs two lists by position: entry i of the old cell indexes belongs to entry i
 * of the new RectangleF bounds.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using DRAREREX.Framework.BaseUtils;

namespace DRAREREX.Framework.UI.Contracts.Zoom
{
    public class LayoutTransformedEventArgs : EventArgs
    {
        public readonly IList<int> OldCellIndexCollection;
        public readonly IList<RectangleF> NewCellBoundsCollection;

        public LayoutTransformedEventArgs(IList<int> oldCellIndexCollection, IList<RectangleF> newCellBoundsCollection)
        {
            // The Guard calls enforce that both lists are present and equally long. The fields are
            // readonly, but the lists they point to can still be changed.
            OldCellIndexCollection = Guard.ArgumentNotNull(oldCellIndexCollection, "oldCellIndexCollection");
            NewCellBoundsCollection = Guard.ArgumentNotNull(newCellBoundsCollection, "newCellBoundsCollection");
            Guard.Verify(OldCellIndexCollection.Count == NewCellBoundsCollection.Count, "Count of both collections nust be equal.");
        }
    }
}
