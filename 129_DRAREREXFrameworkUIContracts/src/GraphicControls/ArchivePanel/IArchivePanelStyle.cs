using System.Drawing;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.ArchivePanel
{
    /// <summary>
    /// Графический интерфейс для стилей панели архива
    /// </summary>
    public interface IArchivePanelStyle
    {
        /// <summary>
        /// Штатная ширина колонки Flag в таблице событий
        /// </summary>
        int EventsViewFlagColumnWidth { get; }

        /// <summary>
        /// Штатная ширина колонки Time в таблице событий
        /// </summary>
        int EventsViewTimeColumnWidth { get; }
        
        /// <summary>
        /// Штатная ширина колонки CameraID в таблице событий
        /// </summary>
        int EventsViewCameraIdColumnWidth { get; }

        /// <summary>
        /// Содержит смещение относительно размеров панели для отображения диалогов
        /// </summary>
        Point OffsetForDialogs { get; }

        /// <summary>
        /// Изображение в колонке Flag для событий типа Alarm
        /// </summary>
        Bitmap EventsViewAlarmImage { get; }

        /// <summary>
        /// Изображение в колонке Flag для событий типа Warning
        /// </summary>
        Bitmap EventsViewWarningImage { get; }

        /// <summary>
        /// Изображение в колонке Flag для событий типа False
        /// </summary>
        Bitmap EventsViewFalseImage { get; }

        /// <summary>
        /// Изображение в колонке Flag для событий типа Unclassified
        /// </summary>
        Bitmap EventsViewUnclassifiedImage { get; }

        /// <summary>
        /// Изображение в колонке Flag для событий типа Bookmark
        /// </summary>
        Bitmap EventsViewBookmarkImage { get; set; }

        /// <summary>
        /// Изображение в колонке Flag для событий типа Bookmark у которых присутствует признак водяного знака
        /// </summary>
        Bitmap EventsViewBookmarkProtectedImage { get; set; }

        /// <summary>
        /// Изображение в колонке Flag для событий типа MqEvent
        /// </summary>
        Bitmap EventsViewMqEventImage { get; }

        /// <summary>
        /// Изображение в колонке Flag для событий типа SliceEvent
        /// </summary>
        Bitmap EventsViewSliceEventImage { get; }

        /// <summary>
        /// Изображение в колонке Flag для событий типа Comment
        /// </summary>
        Bitmap EventsViewCommentImage { get; }
    }
}
