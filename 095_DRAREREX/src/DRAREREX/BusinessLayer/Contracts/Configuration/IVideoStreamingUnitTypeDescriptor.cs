namespace DRAREREX.BusinessLayer.Contracts.Configuration
{
    /// <summary>
    /// Descriptor for type of video streaming.
    /// </summary>
    /// <remarks>
    /// Defines a camera streaming source.
    /// </remarks>
    public interface IVideoStreamingUnitTypeDescriptor : IUnitTypeDescriptor
    {
        /// <summary>
        /// Gets the ordering number of a video streaming to distinguish it from other streams of a camera.
        /// </summary>
        int StreamingIndex { get; }

        /// <summary>
        /// Gets the id of a video streaming to specify it as a source of a camera streaming.
        /// </summary>
        int StreamingId { get; }
    }
}
