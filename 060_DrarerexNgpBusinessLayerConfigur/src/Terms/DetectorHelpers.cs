/*
 * Static checks that classify detector event type names, and that classify detector types by the
 * default value of their input property.
 */
using Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo;
using System;

namespace Drarerex.Ngp.BusinessLayer.Configuration.Parser.Terms
{
    public class DetectorHelpers
    {
        public static bool IsOccasionalEvent(String eventType)
        {
            return IsOnePhaseEvent(eventType) || IsTwoPhaseEvent(eventType);
        }

        public static bool IsOnePhaseEvent(String eventType)
        {
            // An exact, case-sensitive string comparison.
            return eventType == "DetectorOnePhaseEventType";
        }

        public static bool IsTwoPhaseEvent(String eventType)
        {
            return eventType == "DetectorTwoPhaseEventType";
        }

        public static bool IsAudioDetector(DetectorType type)
        {
            if (type == null)
            {
                return false;
            }

            // Without an input property, a type does not count as audio.
            var property = type.FindProperty("input");
            if (property == null)
            {
                return false;
            }
            else
            {
                // The as-cast yields null for a default that is not a string, so such a type
                // answers false.
                return (property.DefaultValue as string) == "Audio";
            }
        }

        public static bool IsVideoDetector(DetectorType type)
        {
            // Unlike IsAudioDetector, a missing input property counts as video.
            var property = type.FindProperty("input");
            if (property == null)
            {
                return true;
            }
            else
            {
                return (property.DefaultValue as string) == "Video";
            }
        }

        public static bool IsAVDetector(DetectorType type)
        {
            // True for any type that has no input property, because IsVideoDetector returns true
            // in that case.
            return IsAudioDetector(type) || IsVideoDetector(type);
        }
    }
}
