using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.TabbedToolbar
{
    /// <summary>
    /// Контейнер, способный отображать либо один, либо другой внутренний контейнер.
    /// </summary>
    public interface IShrinkPanel : IWidget
    {
        /// <summary>
        /// Свернуть или развернуть панель.
        /// </summary>
        /// <param name="isShrinked">true - свернуть, false - развернуть.</param>
        void SwitchTo(bool isShrinked);

        /// <summary>
        /// Контрол для отображения в свернутом виде.
        /// </summary>
        IWidget ShrinkedPanel { get; set; }

        /// <summary>
        /// Контрол для отображения в развернутом виде.
        /// </summary>
        IWidget ExpandedPanel { get; set; }

        /// <summary>
        /// Limits the panel width to the given value.
        /// </summary>
        void SetPanelWidthConstraint(int width);

        /// <summary>
        /// Tooltip title and text for the expanded panel.
        /// </summary>
        void SetTooltipForExpandedPanel(string title, string text);
    }
}
