using System;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel
{
    /// <summary>
    /// Интерфейс стратегии для варианта 4 высокоуровневого каркаса. concept виртуального ptz.
    /// </summary>
    public interface ITouchedVideoFrameStrategy : IVideoFrameStrategy
    {
        /// <summary>
        /// Событие кнопка переключения на следующий фрагмент
        /// </summary>
        event EventHandler NextFragmentRequested;

        /// <summary>
        /// Событие  кнопка переключения на предыдущий фрагмент
        /// </summary>
        event EventHandler PreviousFragmentRequested;

        /// <summary>
        /// Установить видимость верхней панели управления.
        /// </summary>
        /// <param name="isVisible">видимость.</param>
        void SetTopControlButtonVisibility(bool isVisible);
    }
}
