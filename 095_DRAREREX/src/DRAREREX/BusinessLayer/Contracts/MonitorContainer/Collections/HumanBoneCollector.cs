/*
 * Turns human_bone_object records into skeletons made of line segments, keyed by their objectId.
 * Each keypoint is read from its name_X and name_Y values, and each known limb pair becomes a
 * segment. Keypoints that are not in any drawn pair are kept as zero-length segments, so they can
 * still be drawn as points. The base Load clears the store only on key frames, so a record without
 * usable points leaves the earlier skeleton for that id in place.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using DRAREREX.BusinessLayer.Contracts.MonitorContainer.AppData;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.Contracts.MonitorContainer.Collections
{
    public class HumanBoneCollector : AppDataCollector<HumanBoneObject>
    {
        private const string HUMAN_BONE_OBJECT = "human_bone_object";
        
        /// <summary>
        /// The position of each name is the index that _connectedPoints refers to, so reordering
        /// this array rewires the skeleton.
        /// </summary>
        private static readonly string[] _pointNames = 
        [
            "nose", "neck", "rightShoulder", "rightElbow", "rightWrist",
            "leftShoulder", "leftElbow", "leftWrist", "rightHip", "rightKnee",
            "rightAnkle", "leftHip", "leftKnee", "leftAnkle", "leftEye",
            "rightEye", "leftEar", "rightEar"
        ];

        /// <summary>
        /// Index pairs into _pointNames that are joined by a segment; for example, (1, 2) links
        /// neck to rightShoulder.
        /// </summary>
        private static readonly Tuple<int, int>[] _connectedPoints = 
        [
            Tuple.Create(1, 2), Tuple.Create(1, 5), Tuple.Create(2, 3), Tuple.Create(3, 4),
            Tuple.Create(5, 6), Tuple.Create(6, 7), Tuple.Create(1, 8), Tuple.Create(8, 9),
            Tuple.Create(9, 10), Tuple.Create(1, 11), Tuple.Create(11, 12), Tuple.Create(12, 13),
            Tuple.Create(1, 0), Tuple.Create(0, 14), Tuple.Create(14, 16), Tuple.Create(0, 15),
            Tuple.Create(15, 17),
        ];

        protected override void Deserializer(AppDataObject obj)
        {
            if (obj.ClassName != HUMAN_BONE_OBJECT)
                return;

            if (!obj.Values.TryGetValue("objectId", out var objIdVal))
                return;

            // This is an unboxing cast, so it throws if objectId was stored as anything other than
            // a boxed int.
            var objId = (int)objIdVal;
            if (objId < 0)
                return;
            var raw = new HumanBoneObject { Id = objId };
            if (parseValues(ref raw, obj.Values))
                Data[raw.Id] = raw;
        }
        
        private static bool parseValues(ref HumanBoneObject obj, IDictionary<string, object> values)
        {
            var pointDict = new Dictionary<string, PointF>();
            foreach (string name in _pointNames)
            {
                if (values.TryGetValue(name + "_X", out var xVal) &&
                    values.TryGetValue(name + "_Y", out var yVal))
                {
                    pointDict[name] = new PointF(Convert.ToSingle(xVal), Convert.ToSingle(yVal));
                }
            }

            // A record with no complete X/Y pair yields no object, and the store keeps whatever it
            // already held for this id.
            if (pointDict.Count == 0)
                return false;

            var segments = new List<Segment>();
            var drawnIndices = new HashSet<int>();

            foreach (var pair in _connectedPoints)
            {
                if (pointDict.TryGetValue(_pointNames[pair.Item1], out var p1) &&
                    pointDict.TryGetValue(_pointNames[pair.Item2], out var p2))
                {
                    segments.Add(new Segment { Start = p1, End = p2 });
                    drawnIndices.Add(pair.Item1);
                    drawnIndices.Add(pair.Item2);
                }
            }

            // Example: if only nose and leftEye are present, pair (0, 14) draws both and nothing
            // is added here, but a lone nose becomes a segment from the point to itself.
            for (int i = 0; i < _pointNames.Length; ++i)
            {
                if (!drawnIndices.Contains(i) && pointDict.TryGetValue(_pointNames[i], out var pt))
                {
                    segments.Add(new Segment { Start = pt, End = pt });
                }
            }

            obj.Segments = segments;
            
            parseTimestamp(ref obj, values);
            return true;
        }
        
        private static void parseTimestamp(ref HumanBoneObject obj, IDictionary<string, object> values)
        {
            // A missing timestamp falls back to DateTime.MinValue; a present one must be boxed as
            // ulong.
            obj.Timestamp = values.TryGetValue("timestamp", out var value)
                ? ((ulong) value).FromTimestampQword()
                : DateTime.MinValue;
        }
    }
}
