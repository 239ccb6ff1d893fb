using System;

namespace DRAREREX.BusinessLayer.Contracts
{
    /// <summary>
    /// Serializable, so renaming or reordering members changes stored values.
    /// </summary>
    [Serializable]
    public enum MapViewMode
    {
        LayoutOnly,
        MapAndLayout,
        MapOnly,
        Immersion
    }
}
