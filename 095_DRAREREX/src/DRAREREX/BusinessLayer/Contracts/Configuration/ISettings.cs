namespace DRAREREX.BusinessLayer.Contracts.Configuration
{
    /// <summary>
    /// Settings interface.
    /// </summary>
    public interface ISettings
    {
        /// <summary>
        /// Saves changes made to the ISettings.
        /// </summary>
        void Save();

        /// <summary>
        /// Discards the current editing process and reverts all changes made since the last call to the Save method.
        /// </summary>
        void CancelChanges();
    }
}
