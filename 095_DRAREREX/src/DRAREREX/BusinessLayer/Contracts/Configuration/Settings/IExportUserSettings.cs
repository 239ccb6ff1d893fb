namespace DRAREREX.BusinessLayer.Contracts.Configuration.Settings
{
    using Norvivio.Bl.Mmexport;

    /// <summary>
    /// Defines settings for video encoding encoding.
    /// </summary>
    public interface IExportUserSettings : IBaseExportSettings, ISettings
    {
        /// <summary>
        /// Gets or sets max size of audio and video streams.
        /// </summary>
        int MaxFileSizeInMb { get; set; }

        /// <summary>
        /// Gets or sets used frame frequency for the video stream.
        /// </summary>
        EFrameFrequency FrameFrequency { get; set; }

        /// <summary>
        /// Gets or sets used FPS for the video stream.
        /// </summary>
        float Fps { get; set; }

        /// <summary>
        /// Gets or sets used speed for the video stream.
        /// </summary>
        float Speed { get; set; }

        /// <summary>
        /// Gets or sets used codec for the video stream.
        /// </summary>
        string VideoCodec { get; set; }

        /// <summary>
        /// Gets or sets used codec quality for the video stream.
        /// </summary>
        EQuality VideoCodecQuality { get; set; }

        /// <summary>
        /// Gets or sets used output video video resolution for the video stream.
        /// </summary>
        EResolution VideoResolution { get; set; }

        /// <summary>
        /// Gets or sets used output privacy mask.
        /// </summary>
        MaskingPrivacy MaskingPrivacy { get; set; }

        /// <summary>
        /// Gets or sets value indicating whether include player into encoding or not.
        /// </summary>
        bool AddPlayer { get; set; }

        /// <summary>
        /// Gets or sets value indicating whether include audio into encoding or not.
        /// </summary>
        bool IncludeAudio { get; set; }

        /// <summary>
        /// Gets or sets value indicating whether include bookmark markers into encoding or not.
        /// </summary>
        bool AddBookmarkMarkers { get; set; }
    }
}
