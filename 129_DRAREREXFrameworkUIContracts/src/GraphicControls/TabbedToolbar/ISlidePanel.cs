using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.TabbedToolbar
{
    /// <summary>
    /// Sliding container that hosts one IContentPanel, which can be replaced through ContentPanel.
    /// </summary>
    public interface ISlidePanel : IWidget
    {
        /// <summary>
        /// Панель, находящаяся внутри
        /// </summary>
        IContentPanel ContentPanel { get; set; }

        /// <summary>
        /// Задаёт ограничения для ширины
        /// </summary>
        /// <param name="width">Ширина</param>
        void SetPanelWidthConstraint(int width);

    }
}
