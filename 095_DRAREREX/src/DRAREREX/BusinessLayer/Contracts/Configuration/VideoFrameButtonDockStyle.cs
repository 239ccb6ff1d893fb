namespace DRAREREX.BusinessLayer.Contracts.Configuration
{
    /// <summary>
    /// Defines the video frame window closing options.
    /// </summary>
    public enum VideoFrameButtonDockStyle
    {
        /// <summary>
        /// The video frame window is docked in the upper right corner 
        /// of the region specified by its parent window.
        /// </summary>
        OnSide,

        /// <summary>
        /// The video frame window is docked into the upper right corner 
        /// of the view area of the video window  specified by its parent window.
        /// </summary>
        Inside,

        /// <summary>
        /// The video frame window is docked in the upper right corner 
        /// of the entire screen surface.
        /// </summary>
        Outside,

        // older contract's name, for its callers (028 UIOptions): no buttons
        None = 3,

        // older contract's name, for its callers (133 SearchResultView): buttons above the frame
        Top = 4,

        // older contract's name, for its callers (133 TimePickerController)
        ExportArchive = 5,
        // older contract's names, for their callers (034 SelectedControlZoomController: the immersion button shows)
        VisibleForChannel = 6,
        VisibleAll = 7,
        // older contract's names, for their callers (119 SubstrateToolBarsController): zoom buttons on the substrate
        // parts, or on the frame with the substrate below or above it
        All = 8,
        SubstrateDown = 9,
        SubstrateUp = 10,
    }
}
