namespace DRAREREX.BusinessLayer.Contracts.Configuration
{
    /// <summary>
    /// This enum defines the visibility variances of objects thumbnails on the map.
    /// </summary>
    public enum MapThumbnailModes
    {
        /// <summary>
        /// All objects thumbnails are hidden on the map.
        /// </summary>
        None,

        /// <summary>
        /// All objects thumbnails are shown on the map.
        /// </summary>
        AllCameras,

        /// <summary>
        /// Objects thumbnails are shown only for the cameras that are not used in any layouts.
        /// </summary>
        NotInLayout,

        // older contract's name, for its callers (028 UIOptions)
        MapImage = 3
    }
}
