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
        FirstStep = ZoomFirst
    }
}
