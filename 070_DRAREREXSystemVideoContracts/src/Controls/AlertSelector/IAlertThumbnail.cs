using System;
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Thumbnail;
using DRAREREX.System.Video.Contracts.Controls.CameraSelector;
using ICameraThumbnail = DRAREREX.System.Video.Contracts.Controls.CameraSelector.ICameraThumbnail;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.CompositeBackgroundButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;

namespace DRAREREX.System.Video.Contracts.Controls.AlertSelector
{
    /// <summary>
    /// Thumbnail for alert
    /// </summary>
    public interface IAlertThumbnail : ICameraThumbnail
    {
        /// <summary>
        /// Gets alert id.
        /// </summary>
        Guid AlertId { get; }

        /// <summary>
        /// Gets alert info.
        /// </summary>
        IAlertInfo AlertInfo { get; }

        /// <summary>
        /// Gets the frame. Valid value is set only after thumbnail is started.
        /// </summary>
        IVideoFrame Frame { get; }
        
        /// <summary>
        /// Gets or sets the border color.
        /// </summary>
        Color BorderColor { get; set; }

        /// <summary>
        /// Indicates that flicker is active.
        /// </summary>
        bool IsFlickerSymbolActive { get; set; }

        /// <summary>
        /// Gets or sets the alert playback button
        /// </summary>
        ISimpleButton PlaybackButton { get; }

        /// <summary>
        /// Occurs when play of the alert is requested.
        /// </summary>
        event EventHandler PlayClicked;

        /// <summary>
        /// Set thumbnail tooltip.
        /// </summary>
        /// <param name="title">Tooltip title.</param>
        /// <param name="text">Tooltip text.</param>
        void SetToolTip(string title, string text);
    }
}
