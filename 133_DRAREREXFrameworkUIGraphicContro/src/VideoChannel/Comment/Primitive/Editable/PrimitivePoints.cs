/*
 * Keeps time-keyed shapes in two sorted dictionaries: the keyframes set by the caller and a mask
 * path that a subclass rebuilds from them. Every keyframe change here calls BuildMaskPath, so the
 * path follows the keyframes. Keyframe edits match times within 500 ms, while lookups on the path
 * take the nearest entry, clamped to the ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.Comment.Primitive.Editable
{
    public abstract class PrimitivePoints<T> where T : new()
    {
        protected const int MIN_TIME_DELTA_IN_MSEC = 40;
        protected readonly IDictionary<DateTime, T> _absoluteCollection = new SortedDictionary<DateTime, T>();
        protected readonly IDictionary<DateTime, T> _maskPath = new SortedDictionary<DateTime, T>();

        protected abstract void BuildMaskPath();

        public IEnumerable<DateTime> TimePoints
        {
            get { return _absoluteCollection.Keys; }
        }

        public IDictionary<DateTime, T> MaskPath
        {
            get { return _maskPath; }
        }

        /// <summary>
        /// Sorted keys make the first and last entries the earliest and the latest keyframe; an
        /// empty set gives DateTime.MinValue.
        /// </summary>
        public DateTime BeginTime
        {
            get
            {
                if (_absoluteCollection.Any())
                {
                    return _absoluteCollection.First().Key;
                }

                return DateTime.MinValue;
            }
        }

        public DateTime EndTime
        {
            get
            {
                if (_absoluteCollection.Any())
                {
                    return _absoluteCollection.Last().Key;
                }

                return DateTime.MinValue;
            }
        }

        public void SaveDataByTime(DateTime time, bool addIfNotExist, T data)
        {
            DateTime t = findNearestTime(time, _absoluteCollection.Keys, true);

            // With addIfNotExist, a keyframe within 500 ms is replaced by one at the new time:
            // keys at 0 ms and 1000 ms plus a save at 300 ms leave 300 ms and 1000 ms. Without it,
            // only an existing nearby keyframe is overwritten and nothing is added.
            if(addIfNotExist)
            {
                _absoluteCollection.Remove(t);
                _absoluteCollection[time] = data;
                
                BuildMaskPath();
            }
            else
            {
                if (t != DateTime.MinValue)
                {
                    _absoluteCollection[t] = data;

                    BuildMaskPath();
                }
            }
        }

        public void RemoveDataByTime(DateTime time)
        {
            if (_absoluteCollection.ContainsKey(time))
            {
                _absoluteCollection.Remove(time);

                BuildMaskPath();
            }
        }

        /// <summary>
        /// An empty path yields a new T; otherwise the nearest path entry is returned.
        /// </summary>
        public T GetDataByTime(DateTime time)
        {
            if (!_maskPath.Any())
                return new T();

            DateTime t = findNearestTime(time, _maskPath.Keys, false);

            if (_maskPath.ContainsKey(t))
                return _maskPath[t];
            return new T();
        }

        private DateTime findNearestTime(DateTime time, IEnumerable<DateTime> points, bool preciseSearch)
        {
            DateTime pointsTime = DateTime.MinValue;

            if (!points.Any())
                return pointsTime;

            // Lookups clamp to the first or last time. Precise searches skip this and accept only
            // keys strictly less than 500 ms away, returning DateTime.MinValue when none qualify.
            // Ties keep the earlier key because the comparison is strict.
            if (!preciseSearch)
            {
                if (time > points.Last())
                    return points.Last();
                if (time < points.First())
                    return points.First();
            }

            double deltaTime = double.MaxValue;
            foreach(DateTime keyTime in points)
            {
                double delta = Math.Abs((keyTime - time).TotalMilliseconds);

                if (!preciseSearch || delta < 500)
                {
                    if (delta < deltaTime)
                    {
                        pointsTime = keyTime;
                        deltaTime = delta;
                    }
                }
            }

            return pointsTime;
        }
    }
}
