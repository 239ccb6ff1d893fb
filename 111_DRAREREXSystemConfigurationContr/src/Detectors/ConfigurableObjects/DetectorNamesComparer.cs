/*
 * Orders detector names for sorting. Each known name maps to a group weight. Names compare first
 * by weight, then by ordinary string comparison within a group. Any name not in the table weighs
 * int.MaxValue, so it sorts after every listed one. The instance Compare forwards to the static
 * version, so the same order works both as an IComparer<string> and without an instance.
 */
using System.Collections.Generic;
using System.Linq;

namespace DRAREREX.System.Configuration.Controllers.Detectors.ConfigurableObjects
{
    internal class DetectorNamesComparer : IComparer<string>
    {
        /// <summary>
        /// Group weights. Several names share a weight and are then ordered among themselves by
        /// string comparison. Lower weights sort first, e.g. "FireDetector" (4) before
        /// "PeopleCounter" (5).
        /// </summary>
        private static readonly Dictionary<string, int> _orderList = new Dictionary<string, int>
            {
                {"MotionDetection", 0},
                {"SceneDescription", 1},
                {"NeuroTracker", 1},
                {"PoseDetector", 1},
                {"TvaFaceDetector", 2},
                {"FaceMaskingDetector", 2},
                {"MaskSegmentsDetector", 2},
                {"SelfMaskSegmentDetector", 2},
                {"BlurSegmentsDetector", 2},
                {"LprDetector_IntelliVision", 3},
                {"LprDetector_Vit", 3},
                {"LprDetector_Bioiris", 3},
                {"LprDetector", 3},
                {"FireDetector", 4},
                {"SmokeDetector", 4},
                {"WaterLevelDetector", 4},
                {"PeopleCounter", 5},
                {"NeuroCounter", 5},
                {"QueueDetector", 5},
                {"CrossOneLine", 6},
                {"MoveInZone", 6},
                {"StopInZone", 6},
                {"ComeInZone", 6},
                {"OutOfZone", 6},
                {"LongInZone", 6},
                {"LostObject", 6},
                {"SceneChange", 7},
                {"QualityDegradation", 7},
                {"QualityDegradation_v2", 7},
                {"BlurredDegradation", 7},
                {"CompressedDegradation", 7},
                {"NullAudioDetection", 7},
                {"NoiseAudioDetection", 7},
                {"SignalAudioDetection", 7}
            };

        public static string HighestPriorityDetector
        {
            // Takes whichever key the dictionary enumerates first; it is not a search for the
            // smallest weight.
            get { return _orderList.Keys.ToArray()[0]; }
        }

        public int Compare(string first, string second)
        {
            return CompareStatic(first, second);
        }

        public static int CompareStatic(string firstName, string secondName)
        {
            // A null or empty name on either side reports equality with any other name, so such
            // names get no defined position in a sort.
            if (string.IsNullOrEmpty(firstName) || string.IsNullOrEmpty(secondName))
            {
                return 0;
            }

            int compResult = GetGropWeight(firstName).CompareTo(GetGropWeight(secondName));
            if (compResult == 0)
            {
                // Equal weights fall back to culture-sensitive string.Compare, e.g. "CrossOneLine"
                // before "LostObject" (both 6). Two unlisted names, both weighted int.MaxValue,
                // also land here.
                return string.Compare(firstName, secondName);
            }

            return compResult;
        }

        public static int GetGropWeight(string orderingValue)
        {
            int result;
            if (!_orderList.TryGetValue(orderingValue, out result))
            {
                // Unlisted names get int.MaxValue, which places them after every weight in the
                // table.
                return int.MaxValue;
            }
            return result;
        }
    }
}
