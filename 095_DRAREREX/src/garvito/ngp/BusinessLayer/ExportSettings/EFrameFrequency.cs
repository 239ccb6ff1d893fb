namespace garvito.ngp.BusinessLayer.ExportSettings
{
    /// <summary>
    /// Share of the recorded frames an export keeps; the values keep the order of the export
    /// service's frame frequency (original, half, quarter, octant).
    /// </summary>
    public enum EFrameFrequency
    {
        Original,
        Half,
        Fourth,
        Eighth
    }
}
