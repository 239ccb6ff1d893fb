namespace DRAREREX.BusinessLayer.Contracts.DetectorEventDetails
{
    /// <summary>
    /// Kind of a detector event. The names are the event type names the server sends, so a name is
    /// parsed into this enum as it is; an event whose type has no name here counts as Embedded.
    /// </summary>
    public enum DetectorType
    {
        NONE,
        Embedded,
        RAY,
        SituationAnalytic,
        eFaceDetection,
        eLPRDetection,
        FaceList,
        LPRList,
        AC_FACE_RECOGNITION_LISTED,
        AC_LPR_LISTED,
        PlateRecognitionEx,
        ListedFaceDetected,
        ListedLPRDetected,
        Temperature,
        GeoPositionInfo,
    }
}
