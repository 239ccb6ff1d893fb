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
        // The video channel's names (133 VideoChannelView, VideoChannelElementsPresenter, BaseCustomSubstrate):
        // buttons above the frame, on the video, on a side panel, on the screen's edge
        Above = Top,
        OnScreen = Inside,
        Panel = OnSide,
        Monitor = Outside,
    }
}
