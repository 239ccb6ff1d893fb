namespace garvito.ngp.Common
{
    /// <summary>
    /// Kinds of application data that detectors produce and consume alongside video.
    /// </summary>
    public enum AppDataType
    {
        Vmda,
        Volume,
        HumanBone,
        Mask,
        TemperatureMatrix,
        DepthMask
    }
}
