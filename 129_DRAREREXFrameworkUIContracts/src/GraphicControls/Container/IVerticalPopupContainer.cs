using System;
using DRAREREX.Framework.Utility.CustomUIA;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Container
{
    /// <summary>
    /// Whether a popup container is showing its content.
    /// </summary>
    public enum PopupPanelState
    {
        Collapsed,
        Expanded,
        // Names of the two states in VerticalPopupContainer (133).
        Collapse = Collapsed,
        Expand = Expanded,
        // The side toolbar's names (046 FormExtenders/SideToolbarExtender) for the same states
        Hidden = Collapsed,
        Showed = Expanded
    }

    /// <summary>
    /// Vertical container shown as a popup that opens next to an anchor control.
    /// </summary>
    public interface IVerticalPopupContainer : IVerticalContainer
    {
        event EventHandler StateChanged;
        PopupPanelState PopupState { get; }

        /// <summary>
        /// Opens the popup for owner, placed relative to anchorControl; StateChanged follows.
        /// </summary>
        void Expand(IWidget owner, IWidget anchorControl);
        /// <summary>
        /// Works out size limits again, for example after the anchor moves or the screen area
        /// changes.
        /// </summary>
        void UpdateContainerConstraints();
        void Collapse();
    }
}
