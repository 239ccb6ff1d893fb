using System;

namespace DRAREREX.BusinessLayer.Contracts
{
    /// <summary>
    /// Содержит данные которые нужно получить
    /// </summary>
    [Flags]
    public enum EndpointStatisticsDetails
    {
        /// <summary>
        /// None requests no details; test flags with a bitwise AND, because HasFlag(None) is always
        /// true.
        /// </summary>
        None = 0,
        /// <summary>
        /// Получить размер фрейма
        /// </summary>
        FrameSize = 1,
        /// <summary>
        /// Получить битрейт
        /// </summary>
        Bitrate = 2,
        /// <summary>
        /// Получить fps
        /// </summary>
        Fps = 4,
        /// <summary>
        /// Получить тип потока
        /// </summary>
        StreamType = 8
    }
}
