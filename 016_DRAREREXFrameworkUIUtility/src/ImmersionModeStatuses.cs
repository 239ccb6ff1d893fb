namespace DRAREREX.Framework.UI.Utility
{
    /// <summary>
    /// The native camera calibration's result (ImmersionModeHelper.CalibrateCamera).
    /// </summary>
    public enum CameraCalibrationStatus
    {
        NoError = 0,
        CalibrateError = 1,
        IncorrectParams = 2,
        // The calibrator's name (042 ImmersionCalibrator) for a calibration without error
        Ok = NoError,
    }

    /// <summary>
    /// The native video-to-map projection's result (ImmersionModeHelper.GetProjectionTransform).
    /// </summary>
    public enum ProjectionTransformStatus
    {
        NoError = 0,
        WarpingError = 1,
        IncorrectParams = 2,
        // The camera marker's name (042 VideoCameraMarkerEntity) for a projection without error
        Success = NoError,
    }

    /// <summary>
    /// The native prediction's result (ImmersionModeHelper.PredictObjectAppearance): its error code.
    /// </summary>
    public enum MultiCamPredictionStatus
    {
        NoError = 0,
    }
}
