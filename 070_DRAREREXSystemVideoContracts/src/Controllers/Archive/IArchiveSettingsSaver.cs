namespace DRAREREX.System.Video.Contracts.Controllers.Archive
{
    /// <summary>
    /// экземпляры реализующие данный интерфейс должны обеспечивать возможность
    /// сохранять текущий диапазон и выделения на таймлайнах, а также возможность
    /// восстановления выделения и диапазона из соответствующих сохраненных значений
    /// </summary>
    public interface IArchiveSettingsSaver
    {
        /// <summary>
        /// сохраняет значения диапазона и установленных выделений
        /// </summary>
        void SaveRangeAndSelection();
        /// <summary>
        /// вызывает восстановление диапазона и выделения из ранее сохраненных значений
        /// </summary>
        void RestoreRangeAndSelection(bool applyChangingPosition = true);
    }
}
