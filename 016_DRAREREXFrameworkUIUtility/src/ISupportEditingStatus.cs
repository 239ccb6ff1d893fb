using System;

namespace DRAREREX.Framework.UI.Utility
{
    /// <summary>
    /// An edited object that reports whether it is unchanged, changed or invalid.
    /// </summary>
    public interface ISupportEditingStatus
    {
        EditingStatus EditingStatus { get; }

        event EventHandler EditingStatusChanged;
    }
}
