using System;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Video.Controllers.Archive
{
    /// <summary>
    /// Представляет сохраненное положение курсора и часть времени для ленты времени.
    /// </summary>
    internal sealed class StoredSettings
    {
        /// <summary>
        /// This is the cursor position on the timeline.
        /// </summary>
        public DateTime StoredPosition { get; private set; }

        /// <summary>
        /// This is the visible time span of the timeline.
        /// </summary>
        public TimeRange StoredRange { get; private set; }

        /// <summary>
        /// This is the selected time span. It is stored separately from the visible range.
        /// </summary>
        public TimeRange StoredSelection { get; private set; }

        /// <summary>
        /// Создает экземпляр <see cref="StoredSettings"/>.
        /// </summary>
        /// <param name="storedPosition"> Cохраненное положение курсора.</param>
        /// <param name="storedRange"> Cохраненный период времени.</param>
        /// <param name="storedSelectio"> Cохраненный диапазон выделенного времени.</param>
        public StoredSettings(DateTime storedPosition, TimeRange storedRange, TimeRange storedSelectio)
        {
            StoredPosition = storedPosition;
            StoredRange = storedRange;
            StoredSelection = storedSelectio;
        }
    }
}
