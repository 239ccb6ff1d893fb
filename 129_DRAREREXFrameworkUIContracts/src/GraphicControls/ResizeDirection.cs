using System;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls
{
    /// <summary>
    /// The directions in which a composite background image stretches its middle part with the
    /// control; None keeps its size. Both is Horizontal and Vertical together.
    /// </summary>
    [Serializable]
    public enum ResizeDirection
    {
        None = 0,
        Horizontal = 1,
        Vertical = 2,
        Both = Horizontal | Vertical
    }
}
