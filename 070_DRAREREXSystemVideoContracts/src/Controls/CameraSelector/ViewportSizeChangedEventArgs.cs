using System;
using System.Drawing;

namespace DRAREREX.System.Video.Contracts.Controls.CameraSelector
{
    /// <summary>
    /// Параметры события, вызываемого при изменении ViewportSize камеры.
    /// </summary>
    public class ViewportSizeChangedEventArgs: EventArgs
    {
        /// <summary>
        /// Идентификатор ViewportId.
        /// </summary>
        public readonly int ViewportId;

        /// <summary>
        /// Новый линейный размер видоискателя указанного элемента управления.
        /// </summary>
        public readonly Size NewSize;

        /// <summary>
        /// Конструктор параметров события.
        /// </summary>
        /// <param name="viewportId">Идентификатор ViewportId.</param>
        /// <param name="newSize">Новый линейный размер видоискателя указанного элемента управления.</param>
        public ViewportSizeChangedEventArgs(int viewportId, Size newSize)
        {
            // The id refers to a viewport, matching ICameraInfo.ViewportId, and not to a channel.
            // Size is a value type, so NewSize keeps the size from the moment the event was
            // raised.
            ViewportId = viewportId;
            NewSize = newSize;
        }
    }
}
