using System;
using System.Collections.Generic;

namespace DRAREREX.System.Video.Contracts.Model
{
    /// <summary>
    /// Аргументы события отсутстсвия архивной записи.
    /// </summary>
    public class ArchiveRecordAbsenceEventArgs : EventArgs
    {
        /// <summary>
        /// Словарь где ключ это ид трека аудио видео данных, а значение его отсутстсвие или нет.
        /// </summary>
        public readonly IEnumerable<KeyValuePair<int, bool>> RecordAbsenceByTrackId;

        /// <summary>
        /// The sequence is stored as given, without copying, so a lazy sequence is enumerated again
        /// by each reader and duplicate track ids are not merged.
        /// </summary>
        public ArchiveRecordAbsenceEventArgs(IEnumerable<KeyValuePair<int, bool>> recordAbsenceByTrackId)
        {
            RecordAbsenceByTrackId = recordAbsenceByTrackId;
        }
    }
}
