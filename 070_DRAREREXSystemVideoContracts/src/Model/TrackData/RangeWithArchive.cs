using System;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Video.Contracts.Model.TrackData
{
    /// <summary>
    /// Структура, дополняющая описание данных трэка информацией о границах кэша для данного трэка.
    /// </summary>
    public struct RangeWithArchive
    {
        /// <summary>
        /// Диапазон данных трека.
        /// </summary>
        public readonly TimeRange Range;

        /// <summary>
        /// Левая граница кэша для данного трека.
        /// </summary>
        public readonly DateTime LeftCacheBorder;

        /// <summary>
        /// Правая граница кэша для данного трека.
        /// </summary>
        public readonly DateTime RightCacheBorder;

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="range">Диапазон данных трека.</param>
        /// <param name="leftCacheBorder">Левая граница кэша для данного трека.</param>
        /// <param name="rightCacheBorder">Правая граница кэша для данного трека.</param>
        public RangeWithArchive(TimeRange range, DateTime leftCacheBorder, DateTime rightCacheBorder)
        {
            // The values are stored as given. Nothing here checks that LeftCacheBorder is not
            // after RightCacheBorder, or that Range lies between them, so a consumer that relies
            // on that order must check it itself. A default instance has every field at its
            // default.
            Range = range;
            LeftCacheBorder = leftCacheBorder;
            RightCacheBorder = rightCacheBorder;
        }
    }
}
