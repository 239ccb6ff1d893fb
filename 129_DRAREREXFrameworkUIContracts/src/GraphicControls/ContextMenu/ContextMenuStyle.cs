using System;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.ContextMenu
{
    /// <summary>
    /// Context menu style.
    /// </summary>
    [Serializable]
    public class ContextMenuStyle
    {
        /// <summary>
        /// Padding for elements in menu elements.
        /// </summary>
        public int MenuBodyMargin { get; set; }

        /// <summary>
        /// Height of element with scrolling buttons.
        /// </summary>
        public int ScrollButtonHeight { get; set; }

        /// <summary>
        /// Height normal menu element.
        /// </summary>
        public int NormalMenuItemHeight { get; set; }

        /// <summary>
        /// Height selected menu element.
        /// </summary>
        public int SelectedMenuItemHeight { get; set; }
    }
}
