using System;
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts.TopPanel;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.AutoLayoutPanel
{
    /// <summary>
    /// States of the auto layout panel's open and close cycle; the WaitTo states come before the
    /// matching transition starts.
    /// </summary>
    public enum AutoLayoutPanelState
    {
        /// <summary>
        /// Panel not in any open or close cycle yet.
        /// </summary>
        None,
        /// <summary>
        /// Opening has been requested but has not started.
        /// </summary>
        WaitToOpen,
        /// <summary>
        /// Panel is in the middle of opening.
        /// </summary>
        Opening,
        /// <summary>
        /// Panel is in the middle of closing.
        /// </summary>
        Closing,
        /// <summary>
        /// Panel is fully closed.
        /// </summary>
        Closed,
        /// <summary>
        /// Closing has been requested but has not started.
        /// </summary>
        WaitToClose,
        // The names 123's AutoLayoutPanelController uses for the same cycle: idle with a layout selected, waiting
        // to open after a layout change, opening, open and waiting to close, closing.
        LayoutIsSelected = None,
        LayoutChanged = WaitToOpen,
        StartOpen = Opening,
        LayoutOpened = WaitToClose,
        StartClose = Closing
    }

    /// <summary>
    /// IAutoLayoutPanel
    /// </summary>
    public interface IAutoLayoutPanel : IBaseTopPanel
    {
        /// <summary>
        /// Предыдущие раскладки очищены
        /// </summary>
        event EventHandler PreviousLayoutsCleared;

        /// <summary>
        /// Коллекция с данными о предыдущих раскладках по идентификаторам регистрации мониторов.
        /// </summary>
        IDictionary<int, PreviousLayoutData> PreviousLayoutsData { get; set; }

        /// <summary>
        /// The layout 119's BoardAppearanceLayoutController left for a board's layout, with the paging state it had.
        /// </summary>
        ILayout PreviousLayout { get; set; }

        int PreviousLayoutPagingActive { get; set; }

        /// <summary>
        /// Raises PreviousLayoutsCleared; callers invoke it after PreviousLayoutsData has been
        /// emptied so subscribers see the cleared state.
        /// </summary>
        void OnPreviousLayoutsCleared();

        /// <summary>
        /// Opens the most recent previous layout; RequestToOpenPreviousLayout asks for the same
        /// action from the control.
        /// </summary>
        void OpenPreviousLayout();

        #region События панели

        /// <summary>
        /// Контрол просит закрыть панель, не пуская дальше обработчики события закрытия пользователем
        /// </summary>
        event EventHandler RequestToClose;

        /// <summary>
        /// Контрол просит открыть самую последнюю предыдущую раскладку
        /// </summary>
        event EventHandler RequestToOpenPreviousLayout;

        #endregion
        /// <summary>
        /// Дополнительная информация для отображения в всплывающей подсказке (например, номер монитора для автораскладки)
        /// </summary>
        string Info { get; set; }
    }
}
