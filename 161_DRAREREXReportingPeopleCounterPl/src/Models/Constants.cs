/*
 * Holds fixed protocol strings: a people-counter source type, a face-server source type with its
 * person-not-found action, and two camera source types.
 */
using System;

namespace DRAREREX.Reporting.PeopleCounterPlugin.Models
{
    [Obsolete]
    public static class Constants
    {
        public const string SourceProtocolAction = null;
        public const string SourceProtocolSourceType = "PEOPLE_COUNTER";

        public const string FaceSourceProtocolAction = "PERSON_NOT_FOUND";
        public const string FaceSourceProtocolSourceType = "FIRSERVER";

        public const string CameraSourceProtocolSourceType = "CAM";
        public const string FaceCaptureSourceProtocolSourceType = "CAM_FACECAPTURE";
    }
}
