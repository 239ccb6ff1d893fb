namespace garvito.ngp.BusinessLayer
{
    /// <summary>
    /// Which frame an archive seek or frame step lands on: the end of the frame before the position (stepping or
    /// playing backwards), the start of the frame at the position (a precise seek), or the nearest frame within the
    /// engine's tolerance.
    /// </summary>
    public enum FrameStartPosition
    {
        PositionTolerance,
        StartOfCurrentFrame,
        EndOfPreviousFrame
    }
}
