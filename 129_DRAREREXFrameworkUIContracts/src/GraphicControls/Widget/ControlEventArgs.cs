/*
 * Event data naming a graphic control, which must not be null, and an optional position that is -1
 * when none is given.
 */
using System;

using DRAREREX.Framework.BaseUtils;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Widget
{
    /// <summary>
    /// Argument for control event.
    /// </summary>
    public class ControlEventArgs : EventArgs
    {
        public readonly IGraphicControl Control;
        public readonly int Position;

        public ControlEventArgs(IGraphicControl control, int position = -1)
        {
            Control = Guard.ArgumentNotNull(control, nameof(control));
            Position = position;
        }
    }
}
