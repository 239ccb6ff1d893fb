namespace DRAREREX.Framework.UI.Contracts.Zoom
{
    /// <summary>
    /// Zoom step of a monitor: no zoom, the first and second steps, full zoom of one cell, and one
    /// cell expanded by a double click.
    /// </summary>
    public enum ZoomStep
    {
        ZoomZero,
        ZoomFirst,
        ZoomSecond,
        ZoomFull,
        ZoomExpanded,
        // Other names callers use: Main is the unzoomed view, FirstStep the first step.
        Main = ZoomZero,
        FirstStep = ZoomFirst,
        // The map button's name (046 MapButtonExtender) for the largest step, one cell in full.
        Max = ZoomFull,
        // The monitor's names (119 MonitorController): the whole layout, the first step (a side panel
        // beside the cells), the second step (part of the layout), one cell in full.
        Step100 = ZoomZero,
        Monitoring = ZoomZero,
        PreviewMonitoring = ZoomFirst,
        HalfSize = ZoomFirst,
        SplitScreen2 = ZoomSecond,
        Step400 = ZoomFull,
        BigCam = ZoomFull,
        // The layout selector's names (123 LayoutSelectorController) for the two steps that show the
        // selected channel alone: expanded (the others hidden) and full
        HiddenChannels = ZoomExpanded,
        MaximizedChannel = ZoomFull,
        // The monitor view's names (034 VideoMonitorView) for the steps by the layout's size, as the monitor's
        // Step100: the whole layout, and the first step (the layout beside a side panel)
        HundredPercents = ZoomZero,
        SixtyPercents = ZoomFirst,
        // The form's names (046 Controllers/BaseFormController, FormExtenders/AlertPanelExtender and
        // SideToolbarExtender) for the unzoomed view
        Origin = ZoomZero,
        None = ZoomZero,
        Unzoomed = ZoomZero,
        // The main form's name (046 Controllers/MainFormController) for one cell in full
        Fullscreen = ZoomFull,
        // The layout switcher's names (046 LayoutSwitcher/LayoutSwitcher) for one cell in full: the four-times
        // (Step400) zoom, and the selected channel alone
        Quadro = ZoomFull,
        Mono = ZoomFull,
        // older contract's name, for its callers (046 LayoutSwitcher/LayoutSwitcher): the zoom step the user
        // last chose on this monitor
        CurrentUserZoomForCurrentMonitor = 5
    }
}
