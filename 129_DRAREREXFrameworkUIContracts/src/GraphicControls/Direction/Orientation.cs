/*
 * Compass directions as single-bit flags, so they can be combined; for example, North | East is 5,
 * and None is 0.
 */
using System;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Direction
{
    [Flags]
    public enum Orientation
    {
        None = 0,
        North = 1,
        NorthEast = 2,
        East = 4,
        SouthEast = 8,
        South = 16,
        SouthWest = 32,
        West = 64,
        NorthWest = 128,
    }
}
