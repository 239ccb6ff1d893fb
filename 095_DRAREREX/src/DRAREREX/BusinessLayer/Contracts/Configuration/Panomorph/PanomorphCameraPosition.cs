namespace DRAREREX.BusinessLayer.Contracts.Configuration.Panomorph
{
    using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;

    /// <summary>
    /// Enumeration of panomorph camera position.
    /// </summary>
    public enum PanomorphCameraPosition
    {
        /// <summary>
        /// Wall position
        /// </summary>
        [LocalizableDisplayName("Panomorph_CameraPosition_Wall")]
        Wall = 0, 

        /// <summary>
        /// Ceiling position
        /// </summary>
        [LocalizableDisplayName("Panomorph_CameraPosition_Ceiling")]
        Ceiling = 1, 

        /// <summary>
        /// Ground position
        /// </summary>
        [LocalizableDisplayName("Panomorph_CameraPosition_Ground")]
        Ground = 2,

        /// <summary>
        /// The name export and the configurator give the ground (desktop) position.
        /// </summary>
        Desktop = Ground,

        // older contract's names, for their caller (133 FishEyeBaseCoordinatesCalculator: a lens turned sideways,
        // its dewarp sphere tilted -90 or +90 degrees)
        Left = 3,
        Right = 4
    }
}
