/*
 * Widget contract that exposes a preferred height and raises an event whenever that height
 * changes.
 */
using System;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ControlToolbar;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Container
{
    public interface IScrollableContent : IWidget
    {
        event EventHandler PrefferedHeightChanged;

        int PrefferedHeight { get; }
    }
}
