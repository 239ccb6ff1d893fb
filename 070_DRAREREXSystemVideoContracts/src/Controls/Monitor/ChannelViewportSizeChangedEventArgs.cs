using System;
using System.Drawing;

namespace DRAREREX.System.Video.Contracts.Controls.Monitor
{
    /// <summary>
    /// Параметры события, вызываемого при изменении ViewportSize канала.
    /// </summary>
    public class ChannelViewportSizeChangedEventArgs: EventArgs
    {
        /// <summary>
        /// Идентификатор канала.
        /// </summary>
        public readonly int ChannelId;

        /// <summary>
        /// Новый линейный размер видоискателя указанного элемента управления.
        /// </summary>
        public readonly Size NewSize;

        /// <summary>
        /// Конструктор параметров события.
        /// </summary>
        /// <param name="channelId">Идентификатор канала.</param>
        /// <param name="newSize">Новый линейный размер видоискателя указанного элемента управления.</param>
        public ChannelViewportSizeChangedEventArgs(int channelId, Size newSize)
        {
            // This is keyed by channel id, unlike the camera-selector
            // ViewportSizeChangedEventArgs, which carries a viewport id. Because Size is a value
            // type, NewSize keeps the size from the moment the event was raised.
            ChannelId = channelId;
            NewSize = newSize;
        }
    }
}
