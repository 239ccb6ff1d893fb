/*
 * Holds the engine type name strings used to identify detector engines.
 */
namespace DRAREREX.Framework.Utility
{
    public static class DetectorEngineTypes
    {
        public const string SITUATION_DETECTOR_ENGINE = "Iit2Engine";
        public const string AUDIO_DETECTOR_ENGINE = "AudioDetectorEngine";
    }
}
