using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;

using System;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.TabbedToolbar
{
    /// <summary>
    /// One tab, made of a button and a sliding panel. TabId is used only to match the tab with the
    /// analytics journal.
    /// </summary>
    public interface ITab : IWidget
    {
        /// <summary>
        /// Ид только чтобы сопоставить с журналом аналитики
        /// </summary>
        int TabId { get; set; }

        /// <summary>
        /// Кнопка собственно таба
        /// </summary>
        ISimpleButton Button { get; }

        /// <summary>
        /// Панель таба
        /// </summary>
        ISlidePanel Panel { get; }

        /// <summary>
        /// Признак активности таба 
        /// (false - скрытый за пределами формы. 
        /// true - единственный виден)
        /// </summary>
        bool IsActive { get; set; }

        /// <summary>
        /// Raised when the tab button is clicked; the toolbar handles selection.
        /// </summary>
        event EventHandler ButtonClick;

        /// <summary>
        /// Задать ограничения для ширины панели
        /// </summary>
        /// <param name="width">Ширина</param>
        void SetPanelWidthConstraint(int width);

        /// <summary>
        /// Установить tooltip для вкладки
        /// </summary>
        void SetTabTooltip(string title, string text);
    }
}
