using System;
using System.Collections.Generic;
using System.Drawing;
using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Thumbnail;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration.Camera;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.ArchivePanel.SearchFragments
{
    /// <summary>
    /// Представляет превью из панели архив (в архиве).
    /// </summary>
    public interface ISearchFragmentThumbnail : IThumbnail, ISelectableItem
    {
        /// <summary>
        /// Максимальные границы прямоугольников метаданных
        /// </summary>
        RectangleF MetadataRectanglesMaxBounds { get; }

        /// <summary>
        /// ArchiveState
        /// </summary>
        ThumbnailArchiveState ArchiveState { get; set; }

        /// <summary>
        /// UpdateMetadata
        /// </summary>
        /// <param name="videoDataMetadata">Метаданные видеопотока</param>
        /// <param name="comment">Комментарий</param>
        void UpdateMetadata(IVideoDataMetadata videoDataMetadata, Norvivio.Bl.Bookmarks.Bookmark comment);

        /// <summary>
        /// SortBy
        /// </summary>
        long SortBy { get; set; }

        /// <summary>
        /// Позиция в архиве.
        /// </summary>
        DateTime FragmentPosition { get; }

        /// <summary>
        /// Идентификатор события.
        /// </summary>
        Guid EventId { get; }

        /// <summary>
        /// Текстура фрагмента.
        /// </summary>
        ITexture Texture { get; set; }

        /// <summary>
        /// Коллекция трекинговых объектов.
        /// </summary>
        IEnumerable<IDetectorTrackingObject> TrackingObjects { get; }

        /// <summary>
        /// Настройки маскирования.
        /// </summary>
        IPrivacyMaskSettings PrivacyMaskSettings { get; }

        /// <summary>
        /// Метаданные, относящиеся к фрагменту.
        /// </summary>
        new ISearchFragmentMetadata Metadata { get; }

        /// <summary>
        /// Модель объекта идентификатор трека
        /// </summary>
        Guid TrackId { get; }

        /// <summary>
        /// CameraAdapter
        /// </summary>
        ICameraAdapter CameraAdapter { get; }

        /// <summary>
        /// Установка флага использования отрисовки детектора.
        /// </summary>
        /// <param name="useZoomOnObject">Использовать ли приближение к объекту тревоги</param>
        void SetUseZoomOnAlertObject(bool useZoomOnObject);

        /// <summary>
        /// Применяет границы цифрового зума
        /// </summary>
        void ApplyDigitalZoomBounds(RectangleF digitalZoomBounds);

        /// <summary>
        /// Устанавливает видимость даты
        /// </summary>
        /// <param name="visible">Видимость</param>
        void SetDateVisibility(bool visible);

        /// <summary>
        /// Очистка информации о кадре
        /// </summary>
        void ClearContent();

        /// <summary>
        /// Запись данных о кадре
        /// </summary>
        void SetContent(DateTime position, ITexture texture, IEnumerable<IDetectorTrackingObject> trackingObjects, IPrivacyMaskSettings privacyMaskSettings, string watermark);

        /// <summary>
        /// Отображение состояния загрузки
        /// </summary>
        /// <param name="position">Временная позиция</param>
        void ShowLoading(DateTime position);

        /// <summary>
        /// Высота текста даты
        /// </summary>
        int DateTextHeight { get; }

        /// <summary>
        /// Отображать кнопку Add to favorites
        /// </summary>
        bool ShowFavoriteButton { get; set; }

        /// <summary>
        /// Состояние кнопки Add to favorites
        /// </summary>
        bool IsFavoriteButtonToggleOn { get; set; }
    }
}
