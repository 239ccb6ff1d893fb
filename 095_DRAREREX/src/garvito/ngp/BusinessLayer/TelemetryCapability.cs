namespace garvito.ngp.BusinessLayer
{
    /// <summary>
    /// A telemetry command whose support (and mode) a camera's telemetry is asked about: stop, pan, tilt, zoom in and
    /// out, presets, zoom to an area, move to a point, digital zoom.
    /// </summary>
    public enum TelemetryCapability
    {
        Stop,
        PtdHoriz,
        PtdVert,
        PtdZoomIn,
        PtdZoomOut,
        Presets,
        PtdAreaZoom,
        PtdPoint,
        DigitalZoom,
    }
}
