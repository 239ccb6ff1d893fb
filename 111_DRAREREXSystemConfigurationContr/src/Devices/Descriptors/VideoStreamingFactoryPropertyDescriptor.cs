namespace DRAREREX.System.Configuration.Controllers.Devices.Descriptors
{
    using Norvivio.Bl.Config;
    using BusinessLayer.Contracts.Configuration;
    using BusinessLayer.NblServices.Configurator.Descriptors;
    using global::System;
    using global::System.ComponentModel;

    /// <summary>
    /// Provides property descriptor for adding new video streaming.
    /// </summary>
    public class VideoStreamingFactoryPropertyDescriptor : UnitPropertyDescriptor
    {
        private readonly IVideoStreamingUnitFactory _videoStreamingUnitFactory;
        private readonly string _displayName;
        /// <summary>
        /// Fixed property id shared by every instance of this descriptor; it is short.MaxValue
        /// rendered as a string, "32767".
        /// </summary>
        private static readonly string _addVideoStreamId = short.MaxValue.ToString();

        /// <summary>
        /// Initializes a new instance of the <see cref="VideoStreamingFactoryPropertyDescriptor"/> class.
        /// </summary>
        public VideoStreamingFactoryPropertyDescriptor(string displayName, bool isReadOnly, EnumerationConstraints enumerationConstraints, IVideoStreamingUnitFactory videoStreamingUnitFactory)
            : base(VideoStreamingFactoryPropertyDescriptor._addVideoStreamId, null, typeof(string), isReadOnly, enumerationConstraints)
        {
            _videoStreamingUnitFactory = videoStreamingUnitFactory;
            _displayName = displayName;
        }

        /// <summary>
        /// Gets the display name of the property.
        /// </summary>
        public override string DisplayName => _displayName;

        /// <summary>
        /// Creates new video streaming.
        /// </summary>
        /// <returns>Video streaming pointer.</returns>
        public Unit CreateVideoStreaming(int streamingId) => _videoStreamingUnitFactory.Create(streamingId);
    }
}
