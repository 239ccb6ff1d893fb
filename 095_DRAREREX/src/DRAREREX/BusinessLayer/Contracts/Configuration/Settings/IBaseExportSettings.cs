namespace DRAREREX.BusinessLayer.Contracts.Configuration.Settings
{
    using System.Drawing;
    using Norvivio.Bl.Mmexport;
    using DRAREREX.Framework.UI.Utility;

    /// <summary>
    /// Defines base settings for any export encoding.
    /// </summary>
    public interface IBaseExportSettings : ISettings
    {
        /// <summary>
        /// Gets or sets export format of snapshots and video.
        /// </summary>
        EOutputFormat OutputFormat { get; set; }

        /// <summary>
        /// Gets or sets base export directory path for snapshots and video.
        /// </summary>
        string OutputPath { get; set; }

        /// <summary>
        /// Gets or sets information of export comments.
        /// </summary>
        SubtitleInfo SubtitleCast { get; set; }

        /// <summary>
        /// Gets or sets export text font.
        /// </summary>
        Font TextFont { get; set; }

        /// <summary>
        /// Gets or sets export text color.
        /// </summary>
        Color TextColor { get; set; }

        /// <summary>
        /// Gets or sets export text background color.
        /// </summary>
        Color TextBackgroundColor { get; set; }     
    }
}
