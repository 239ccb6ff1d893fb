namespace DRAREREX.BusinessLayer.Contracts.Configuration.Settings
{
    /// <summary>
    /// Defines settings of the quick export.
    /// </summary>
    public interface IQuickExportSettings : IBaseExportSettings
    {
        /// <summary>
        /// Gets or sets value indicating whether include bookmark markers into encoding or not.
        /// </summary>
        bool AddBookmarkMarkers { get; set; }

        /// <summary>
        /// Gets or sets value indicating whether include video analytics tracks into encoding or not.
        /// </summary>
        bool AddVideoAnaliticsTracks { get; set; }
    }
}
