using System;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls
{
    /// <summary>
    /// ISelectableItem
    /// </summary>
    public interface ISelectableItem : IGraphicControl
    {
        /// <summary>
        /// Selected
        /// </summary>
        bool IsSelected { get; set; }

        /// <summary>
        /// IsHovered
        /// </summary>
        bool IsHovered { get; }

        /// <summary>
        /// IsPressed
        /// </summary>
        bool IsPressed { get; }

        /// <summary>
        /// Selected
        /// </summary>
        event EventHandler Selected;

        /// <summary>
        /// StateChanged
        /// </summary>
        event EventHandler StateChanged;
    }
}
