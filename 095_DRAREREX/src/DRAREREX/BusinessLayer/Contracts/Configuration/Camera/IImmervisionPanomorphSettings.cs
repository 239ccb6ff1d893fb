namespace DRAREREX.BusinessLayer.Contracts.Configuration.Camera
{
    using System.Collections.Generic;
    using DRAREREX.BusinessLayer.Contracts.Configuration.Panomorph;

    using Norvivio.Bl.Primitive;

    /// <summary>
    /// Define camera immervision Panomorph settings management.
    /// </summary>
    public partial interface IImmervisionPanomorphSettings
    {
        /// <summary>
        /// Gets or sets current camera name.
        /// </summary>
        string CameraName { get; set; }

        /// <summary>
        /// Gets or sets current domain name.
        /// </summary>
        string DomainName { get; set; }

        /// <summary>
        /// Gets or sets value indicating whether panomorph is on or off.
        /// </summary>
        bool IsPanomorphOn { get; set; }

        /// <summary>
        /// Gets or sets position of camera of panomorph lens.
        /// </summary>
        PanomorphCameraPosition PanomorphCameraPosition { get; set; }

        /// <summary>
        /// Gets or sets type of a panomorph lens.
        /// </summary>
        PanomorphLensDescription PanomorphCameraLensType { get; set; }

        /// <summary>
        /// Gets or sets current view type (PTZ or Perimeter).
        /// </summary>
        PanomorphViewType ViewType { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether view of panomorph lens is fitting into image frame or not.
        /// </summary>
        bool FitToFrame { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to show full perimeter.
        /// </summary>
        bool ShowFullPerimeter { get; set; }

        /// <summary>
        /// Gets or sets the calibration circles collection.
        /// </summary>
        IList<FisheyeCircle> FisheyeCircleCalibration { get; set; }

        /// <summary>
        /// Verifies that this instance is equal to the argument.
        /// </summary>
        /// <param name="other">The other list to compare to this instance.</param>
        /// <returns>Returns <c>true</c> if this instance is equal to the other; otherwise returns <c>false</c>.</returns>
        bool FisheyeCircleCalibrationEquals(IList<FisheyeCircle> other);

        /// <summary>
        /// Gets or sets panomorph lens rotation in degrees.
        /// </summary>
        double CameraPictureRotation { get; set; }
    }
}
