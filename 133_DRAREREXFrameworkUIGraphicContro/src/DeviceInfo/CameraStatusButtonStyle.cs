namespace DRAREREX.Framework.UI.GraphicControls.DeviceInfo
{
    using Framework.UI.Contracts.GraphicControls.DeviceInfo;

    /// <summary>
    /// Holds all styles for camera status button - all images have used in camera status button
    /// </summary>
    [global::System.Serializable]
    public class CameraStatusButtonStyle : StatusButtonStyle, ICameraStatusButtonStyle
    {
        /// <summary>
        /// Gets or sets url of red replacement detector icon
        /// </summary>
        public string ReplacementDetectorRedImage { get; set; }

        /// <summary>
        /// Gets or sets url of grey replacement detector icon
        /// </summary>
        public string ReplacementDetectorGrayImage { get; set; }

        /// <summary>
        /// Gets or sets url of red degrade detector icon
        /// </summary>
        public string DegradeDetectorRedImage { get; set; }

        /// <summary>
        /// Gets or sets url of grey degrade detector icon
        /// </summary>
        public string DegradeDetectorGrayImage { get; set; }

        /// <summary>
        /// Gets or sets url of red moving object detector icon
        /// </summary>
        public string MovingDetectorRedImage { get; set; }

        /// <summary>
        /// Gets or sets url of grey moving object detector icon
        /// </summary>
        public string MovingDetectorGrayImage { get; set; }

        /// <summary>
        /// Gets or sets url of grey background icon for archive status
        /// </summary>
        public string ArchiveGrayBackgroundImage { get; set; }

        /// <summary>
        /// Gets or sets url of foreground icon for archive status
        /// </summary>
        public string ForegroundImage { get; set; }
    }
}
