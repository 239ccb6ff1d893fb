namespace DRAREREX.BusinessLayer.Contracts.Configuration.Panomorph
{
    using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;

    /// <summary>
    /// The enum that represent view type of panomorph camera.
    /// </summary>
    public enum PanomorphViewType
    {
        /// <summary>
        /// The Pan-Tilt-Zoom view .
        /// </summary>
        [LocalizableDisplayName("Panomorph_ViewType_PTZ")]
        PTZ = 0,

        /// <summary>
        /// The view that display all perimeter of panomorph camera.
        /// </summary>
        [LocalizableDisplayName("Panomorph_ViewType_Perimeter")]
        Perimeter = 2
    }
}
