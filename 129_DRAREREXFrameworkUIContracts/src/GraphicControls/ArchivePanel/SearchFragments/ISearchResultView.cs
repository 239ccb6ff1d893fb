using System;
using System.Collections.Generic;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Thumbnail;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.ArchivePanel.SearchFragments
{
    /// <summary>
    /// Интерфейс панели с результатами поиска фрагментов (является частью панели архива).
    /// </summary>
    public interface ISearchResultView : IWidget
    {
        /// <summary>
        /// Возвращает все превью панели поиска фрагментов.
        /// </summary>
        IEnumerable<ISearchFragmentThumbnail> GetThumbnails();

        /// <summary>
        /// Минимальный размер превью в панели поиска фрагментов.
        /// </summary>
        int MinSize { get;  }

        /// <summary>
        /// Количество превью в панели поиска фрагментов.
        /// </summary>
        int ItemCount { get; }

        /// <summary>
        /// Длина видео, которое можно просмотреть по наведению мыши на превью.
        /// </summary>
        int PreviewSeconds { get; }

        /// <summary>
        /// Возвращает состояние доступности отрисовки детектора на превью объектов.
        /// </summary>
        /// <returns> Возвращает состояние доступности.</returns>
        bool IsZoomOnObjectAvailable { get; set; }

        /// <summary>
        /// Возвращает состояние триггера отображения детектора на превью объектов.
        /// </summary>
        /// <returns> Возвращает состояние триггер.</returns>
        bool UseZoomOnObject { get;}


        /// <summary>
        /// Фабрика графических элементов.
        /// </summary>
        IGraphicControlsFactory ControlsFactory { get;}

        /// <summary>
        /// CheckClearIndicator
        /// </summary>
        bool IsClearButtonVisible { get; set; }

        /// <summary>
        /// ClearButtonClicked
        /// </summary>
        event EventHandler ClearButtonClicked;

        /// <summary>
        /// Выбрано pthumbnail для отображения в графическом интерфейсе.
        /// </summary>
        event DataEventHandler<ISearchFragmentThumbnail> ThumbnailSelected;

        /// <summary>
        /// Вызывается при клике превью дважды, передается пара превью.
        /// </summary>
        event DataEventHandler<Pair<ISearchFragmentThumbnail, ISearchFragmentThumbnail>> ThumbnailDoubleClick;

        /// <summary>
        /// Событие - изменились видимые  превью.
        /// </summary>
        event DataEventHandler<IEnumerable<ISearchFragmentThumbnail>> VisibleThumbnailsChanged;

        /// <summary>
        /// Событие - изменилась видимость элементов IScrollPanel
        /// </summary>
        event DataEventHandler<IEnumerable<IGraphicControl>> ScrollPanelControlVisibilityChanged;

        /// <summary>
        /// Событие - изменилось количество превью в панели поиска.
        /// </summary>
        event EventHandler ItemCountChanged;

        /// <summary>
        /// Событие - список превью изменился.
        /// </summary>
        event EventHandler ThumbnailsChanged;
        /// <summary>
        /// Raised when the zoom-on-object toggle flips; listeners should reread UseZoomOnObject and
        /// push it to each thumbnail through SetUseZoomOnAlertObject.
        /// </summary>
        event EventHandler ZoomOnObjectChanged;

        /// <summary>
        /// Выделенное превью графическом интерфейсе.
        /// </summary>
        ISearchFragmentThumbnail SelectedThumbnail { get; }

        /// <summary>
        /// Выделяет превью в графическом интерфейсе.
        /// </summary>
        /// <param name="thumbnailToSelect">Выделяемое превью.</param>
        /// <param name="scrollThrottling">При наступлении события скролла, можно отключить реакцию скроллера
        /// на события скролла панели, для того чтобы он не пытался переместить фокус на ещё
        /// невыделенные превью.</param>
        void SelectThumbnail(ISearchFragmentThumbnail thumbnailToSelect, bool scrollThrottling = false);
        
        /// <summary>
        /// Добавляет превью в графическом интерфейсе.
        /// </summary>
        /// <param name="thumbnails">Добавляемые превью.</param>
        void AddThumbnails(IEnumerable<ISearchFragmentThumbnail> thumbnails);

        /// <summary>
        /// Добавляет одно превью в графическом интерфейсе.
        /// </summary>
        /// <param name="thumbnails">Добавляемое превью.</param>
        void AddThumbnail(ISearchFragmentThumbnail thumbnails);
        /// <summary>
        /// Удаляет преву из графического интерфейса.
        /// </summary>
        /// <param name="thumbnails">Удаляемые превью.</param>
        void RemoveThumbnails(IEnumerable<ISearchFragmentThumbnail> thumbnails);

        /// <summary>
        /// Удаляет все превью из графического интерфейса.
        /// </summary>
        void Clear();

        /// <summary>
        /// Запускает процедуру поиска фрагментов в указанном диапазоне времени.
        /// </summary>
        /// <param name="searchRange"> Указывает диапазон time для поиска фрагментов</param>
        /// <param name="showThumbnailWithComment">Показывать ли эскизы с комментарием</param>

        void StartFragmentSearch(TimeRange searchRange, bool showThumbnailWithComment = false);

        /// <summary>
        /// Останавливает процедуру поиска фрагментов.
        /// </summary>
        void StopFragmentSearch();

        /// <summary>
        /// Обновляет отображения состояние прогресса поиска фрагментов.
        /// </summary>
        /// <param name="progress">Прочитанный прогресс.</param>
        void UpdateProgress(int progress);

        /// <summary>
        /// Отображает элементы, которые демонстрируют информацию о прогрессе поиска.
        /// </summary>
        void ShowProgress();

        /// <summary>
        /// Прячет элементы, которые демонстрируют информацию о прогрессе поиска.
        /// </summary>
        void HideProgress();


        /// <summary>
        /// Sets the initial state of the zoom-on-object checkbox; meant for setup, so it need not
        /// raise ZoomOnObjectChanged.
        /// </summary>
        void InitUseZoomOnObjectCheckbox(bool isToggleOn);

        /// <summary>
        /// Пролистывает список thumbnails до выбранной thumbnail
        /// </summary>
        void ScrollTo(ISearchFragmentThumbnail thumbnail);
    }

    /// <summary>
    /// Состояние получения записи для превью
    /// </summary>
    public enum ThumbnailArchiveState
    {
        /// <summary>
        /// Неопрошено (системе отправлен SLI запрос о статусе записи)
        /// </summary>
        None,
        /// <summary>
        /// Есть запись
        /// </summary>
        HasRecord,
        /// <summary>
        /// Нет записи
        /// </summary>
        NoRecord,
        /// <summary>
        /// См <see cref="DRAREREX.BusinessLayer.Contracts.Camera.RecordGap.RecordGapReplyStatus"/>
        /// </summary>
        NoArchive,
        /// <summary>
        /// См <see cref="DRAREREX.BusinessLayer.Contracts.Camera.RecordGap.RecordGapReplyStatus"/>
        /// </summary>
        WithoutArchive,
        // The search thumbnail's names (133 SearchFragmentThumbnail): asked and waiting, record there.
        Loading = None,
        Loaded = HasRecord,
        // older contract's name, for its callers (133 SearchFragmentThumbnail)
        NotNeed = 5,
        // The search results' name (119 SearchResultController) for the state a thumbnail takes when its image was not found
        NotFound = NoArchive,
        // The event board's names (119 EventBoardController): not asked yet, an image already there, and, older
        // contract's name, for its caller: an event without a camera to ask
        Default = None,
        PreLoaded = HasRecord,
        NoConnection = 6,
        // older contract's name, for its callers (119 AlarmBoardController): the camera's archive is still activating
        Activating = 7
    }
}
