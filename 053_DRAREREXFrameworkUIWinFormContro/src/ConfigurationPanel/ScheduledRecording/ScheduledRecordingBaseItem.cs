using System;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.ScheduledRecording
{
    /// <summary>
    /// Базовый класс для элемента расписания автозаписей.
    /// </summary>
    public class ScheduledRecordingBaseItem : BaseNotifyPropertyChanged, ISupportEditingStatus
    {
        /// <summary>
        /// Status starts as Unchanged, the default enum value, until UpdateEditingStatus or a
        /// setter changes it.
        /// </summary>
        private EditingStatus _editingStatus;
        private bool _isDeleted;

        /// <param name="isNew">Признак создания нового элемента.</param>
        protected ScheduledRecordingBaseItem(bool isNew)
        {
            IsNew = isNew;
        }

        /// <summary>
        /// Получает или задает статус внесения изменений в данные.
        /// </summary>
        public EditingStatus EditingStatus
        {
            get { return _editingStatus; }
            // Assigning the current value does nothing, so neither PropertyChanged nor
            // EditingStatusChanged fires twice for the same status.
            set
            {
                if (_editingStatus != value)
                {
                    SetAndRaise(ref _editingStatus, value, "EditingStatus");
                    CallHelper.Call(this, EditingStatusChanged);
                }
            }
        }

        /// <summary>
        /// Обновляет статус внесения изменений в данные.
        /// </summary>
        protected void UpdateEditingStatus()
        {
            EditingStatus = HasChanges();
        }

        /// <summary>
        /// Возвращает статус внесения изменений в данные.
        /// </summary>
        /// <returns>Статус внесения изменений в данные.</returns>
        protected virtual EditingStatus HasChanges()
        {
            return EditingStatus.Unchanged;
        }

        /// <summary>
        /// Признак создания нового элемента.
        /// </summary>
        public bool IsNew { get; }

        /// <summary>
        /// Признак необходимости удаления элемента при сохранении изменений.
        /// </summary>
        public bool IsDeleted
        {
            get { return _isDeleted; }
            // Each real change of the flag recomputes the editing status after PropertyChanged for
            // IsDeleted has been raised.
            set
            {
                if (_isDeleted != value)
                {
                    SetAndRaise(ref _isDeleted, value, "IsDeleted");
                    UpdateEditingStatus();
                }
            }
        }

        #region ISupportEditingStatus Members

        /// <summary>
        /// Событие изменения статуса внесения изменений в данные.
        /// </summary>
        public event EventHandler EditingStatusChanged;

        #endregion
    }
}
