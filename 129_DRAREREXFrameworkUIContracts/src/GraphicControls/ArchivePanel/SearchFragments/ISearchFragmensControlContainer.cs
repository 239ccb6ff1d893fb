using System;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.ArchivePanel.SearchFragments
{
    /// <summary>
    /// Интерфейс пользовательского контрола SearchFragmentControl.
    /// </summary>
    public interface ISearchFragmensControlContainer : IGraphicControl
    {
        /// <summary>
        /// Запрос на поиск фрагментов.
        /// </summary>
        event EventHandler SearchRequest;

        /// <summary>
        /// Запрос на переход на предыдущий фрагмент.
        /// </summary>
        event EventHandler PreviousSearchRequest;

        /// <summary>
        /// Запрос на переход на следущий фрагмент.
        /// </summary>
        event EventHandler NextSearchRequest;

        /// <summary>
        /// Поиск фрагментов доступен.
        /// </summary>
        void SearchAvailable(bool available);

        /// <summary>
        /// Поиск предыдущих фрагментов доступен.
        /// </summary>
        void PreviousSearchAvailable(bool available);

        /// <summary>
        /// Поиск следущих фрагментов доступен.
        /// </summary>
        void NextSearchAvailable(bool available);

        /// <summary>
        /// Обновление текста подсказки кнопок последнего выбранного эскиза
        /// </summary>
        /// <param name="currensSelection">Позиция последнего выбранного эскиза</param>
        void UpdateButtonToolTipTitles(int currensSelection);

        /// <summary>
        /// Ресайз listview, в результате ресайза экрана
        /// </summary>
        /// <param name="clientSize">Новый размер видимой области пользовательского контрола</param>
        void OnClientSizeChanged(System.Drawing.Size clientSize);
    }
}
