using System.Drawing;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.ToolTipControl
{
    /// <summary>
    /// Represents UI controller for tool tip.
    /// </summary>
    public interface IToolTipControl : IWidget
    {
        /// <summary>
        /// Gets or sets title text.
        /// </summary>
        string Title { get; set; }

        /// <summary>
        /// Gets or sets tool tip text.
        /// </summary>
        string Text { get; set; }

        /// <summary>
        /// Gets ui style for tool tip.
        /// </summary>
        IToolTipControlStyle Style { get; }

        /// <summary>
        /// Sets main pane size.
        /// </summary>
        /// <param name="size">Main pane size.</param>
        void SetRootPaneSize(SizeF size);
    }
}
