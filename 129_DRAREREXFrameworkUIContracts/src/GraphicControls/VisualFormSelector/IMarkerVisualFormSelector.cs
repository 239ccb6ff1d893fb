using System;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VisualFormSelector
{
    /// <summary>
    /// The marker's visual form selector, with the marker's auto-open setting.
    /// </summary>
    public interface IMarkerVisualFormSelector : IVisualFormSelector
    {
        event EventHandler AutoOpenedChanged;

        bool AutoOpened { get; set; }
    }
}
