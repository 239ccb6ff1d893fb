namespace DRAREREX.Framework.UI.GraphicControls.DeviceInfo
{
    using Framework.UI.Contracts.GraphicControls.DeviceInfo;

    /// <summary>
    /// Holds style of host status button
    /// </summary>
    [global::System.Serializable]
    public class HostStatusButtonStyle : StatusButtonStyle, IHostStatusButtonStyle
    {
        /// <summary>
        /// Gets or sets url of middle image if critical status is detected
        /// </summary>
        public string MiddleImageRed { get; set; }

        /// <summary>
        /// Gets or sets url of middle image if notable status is detected
        /// </summary>
        public string MiddleImageYellow { get; set; }

        /// <summary>
        /// Gets or sets url of middle image if normal status is detected
        /// </summary>
        public string MiddleImageGreen { get; set; }

        /// <summary>
        /// Gets or sets url of image if additional red statuses are detected
        /// </summary>
        public string AdditionalRoundImageRed { get; set; }

        /// <summary>
        /// Gets or sets url of image if additional yellow statuses are detected
        /// </summary>
        public string AdditionalRoundImageYellow { get; set; }

        /// <summary>
        /// Gets or sets url of image is server down
        /// </summary>
        public string PowerStatusImage { get; set; }
    }
}
