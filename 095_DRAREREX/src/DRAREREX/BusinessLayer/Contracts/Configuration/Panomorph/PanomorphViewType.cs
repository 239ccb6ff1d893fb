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
        Perimeter = 2,

        // older contract's name, for its callers (133 ZoomController)
        Hemisphere = 3,

        // The video channel's name for the perimeter view (133 panomorph menu)
        Panorama = Perimeter,

        // The panomorph renderer's name for the perimeter view (003 PanomorphVideoRenderer)
        SurroundView = Perimeter,

        // older contract's names, for their callers (133 VideoChannel, panomorph menu)
        Multiview = 4,
        SplitScreen = 5,

        // The archive tab's name for the PTZ view (111 ImmervisionViewTypeConvertor)
        PanomorphPtz = PTZ,
        // older contract's name, for its callers (017 VideoSourceUnitTypeDescriptor: the view when none is set)
        FullFrame = 6
    }
}
