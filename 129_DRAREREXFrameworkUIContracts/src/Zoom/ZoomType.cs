namespace DRAREREX.Framework.UI.Contracts.Zoom
{
    /// <summary>
    /// A zoom request of the monitor: a step in or out of the layout zoom, or the standard and
    /// window zoom the monitor's zoom process reports.
    /// </summary>
    public enum ZoomType
    {
        ZoomIn,
        ZoomOut,
        Standard,
        WindowZoom
    }
}
