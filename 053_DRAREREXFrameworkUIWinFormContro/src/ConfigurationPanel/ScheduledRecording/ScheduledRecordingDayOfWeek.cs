using System;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ScheduledRecording;
using DRAREREX.Framework.BaseUtils;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.ScheduledRecording
{    
    /// <summary>
    /// Класс для редактирования автозаписи по расписанию на день неделе
    /// </summary>
    public class ScheduledRecordingDayOfWeek : IScheduledRecordingDayOfWeek
    {
        /// <param name="isNew">Признак создания нового элемента</param>
        /// <param name="id">Идентификатор</param>
        /// <param name="dayOfWeek">День недели</param>
        public ScheduledRecordingDayOfWeek(bool isNew, string id, DayOfWeek dayOfWeek)
        {
            // IsNew and Id are fixed at construction. Only IsDeleted can change later, and setting
            // it raises no notification here, unlike ScheduledRecordingBaseItem.
            IsNew = isNew;
            Id = id;
            DayOfWeek = dayOfWeek;
        }

        /// <summary>
        /// Получает идентификатор.
        /// </summary>
        public string Id { get; }

        /// <summary>
        /// Получает день недели.
        /// </summary>
        public DayOfWeek DayOfWeek { get; }

        /// <summary>
        /// Признак создания нового элемента.
        /// </summary>
        public bool IsNew { get; }
        
        /// <summary>
        /// Признак необходимости удаления элемента при сохранении изменений.
        /// </summary>
        public bool IsDeleted { get; set; }
    }
}
