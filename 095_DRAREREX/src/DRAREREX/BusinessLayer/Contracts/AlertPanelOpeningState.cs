namespace DRAREREX.BusinessLayer.Contracts {

    /// <summary>
    /// Hidden is zero, so a default value leaves the panel hidden.
    /// </summary>
    public enum AlertPanelOpeningState
    {
        Hidden = 0,
        Middle,
        FullScreen,

        // older contract's names, for its callers (119 AlertPanelContainerController)
        Opened = Middle,
        Fullscreen = FullScreen,
        // The alert panel extender's name (046 FormExtenders/AlertPanelExtender) for the hidden panel
        Closed = Hidden
    }
}
