/*
 * A serializable choice of None or one of the four edges of a rectangle.
 */
using System;

namespace DRAREREX.BusinessLayer.Contracts.Map
{
    [Serializable]
    public enum PinEdge
    {
        None,
        Left,
        Top,
        Right,
        Bottom,
    }
}
