using System.Drawing;

namespace DRAREREX.Framework.UI.GraphicControls.DeviceInfo
{
    using Framework.UI.Contracts.GraphicControls.DeviceInfo;

    /// <summary>
    /// Holds style of object status button
    /// </summary>
    [global::System.Serializable]
    public class StatusButtonStyle : IStatusButtonStyle
    {
        /// <summary>
        /// Gets or sets url of main background image
        /// </summary>
        public string BackgroundImage { get; set; }

        /// <summary>
        /// Gets or sets url of top image if critical status is detected
        /// </summary>
        public string TopImageRed { get; set; }

        /// <summary>
        /// Gets or sets url of top image if notable status is detected
        /// </summary>
        public string TopImageYellow { get; set; }

        /// <summary>
        /// Gets or sets url of top image if normal status is detected
        /// </summary>
        public string TopImageGreen { get; set; }

        /// <summary>
        /// Gets or sets url of bottom image if critical status is detected
        /// </summary>
        public string BottomImageRed { get; set; }

        /// <summary>
        /// Gets or sets url of bottom image if notable status is detected
        /// </summary>
        public string BottomImageYellow { get; set; }

        /// <summary>
        /// Gets or sets url of bottom image if normal status is detected
        /// </summary>
        public string BottomImageGreen { get; set; }

        /// <summary>
        /// Gets or sets url of image displayed if connection with host is lost
        /// </summary>
        public string NoLinkImage { get; set; }

        /// <summary>
        /// Gets or sets Red color for detailed panels
        /// </summary>
        public Color RedStatusColor { get; set; }

        /// <summary>
        /// Gets or sets Yellow color for detailed panels
        /// </summary>
        public Color YellowStatusColor { get; set; }

        /// <summary>
        /// Gets or sets Green color for detailed panels
        /// </summary>
        public Color GreenStatusColor { get; set; }

        /// <summary>
        /// Gets or sets flag indicates whether button are auto sized as a location of picture.
        /// </summary>
        public bool IsAutoSizeAsBackground { get; set; }

        /// <summary>
        /// Gets or sets size of button
        /// </summary>
        public Size ButtonSize { get; set; }
    }
}
