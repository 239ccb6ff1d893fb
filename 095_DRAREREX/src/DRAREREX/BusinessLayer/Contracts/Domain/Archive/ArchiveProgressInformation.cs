namespace DRAREREX.BusinessLayer.Contracts.Domain.Archive
{
    /// <summary>
    /// Describes data structure used for encapsulating progress information about
    /// executed asynchronous operations in archive.
    /// </summary>
    public class ArchiveProgressInformation
    {
        /// <summary>
        /// Constructor of class <see cref="ArchiveProgressInformation"></see>.
        /// </summary>
        /// <param name="progress">Progress of operation in percent.</param>
        public ArchiveProgressInformation(int progress)
        {
            // The value is stored as given; nothing here limits it to the 0 to 100 range.
            Progress = progress;
        }

        /// <summary>
        /// Возвращает прогресс операции в процентах.
        /// </summary>
        public int Progress { get; private set; }

    }
}
