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
        MaximizedChannel = ZoomFull
    }
}
