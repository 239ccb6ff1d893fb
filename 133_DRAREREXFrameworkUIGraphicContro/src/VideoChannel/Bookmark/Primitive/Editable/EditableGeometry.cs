/*
 * Keeps keyframed geometry for a bookmark, one value for each time, both in pixels
 * (AbsoluteCollection) and relative to the drawing area (RelativeKeyPoints). An optional relative
 * track, loaded separately, takes priority when reading. It is discarded by any save or remove.
 * Lookups go through findNearestTime. Writes (precise mode) only match a key within half a second,
 * while reads take the nearest key and clamp to the first or last one. RecalculateFromRelative
 * must run before track reads can return real values, because it stores the relative-to-pixel
 * converter they use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.Bookmark.Primitive.Editable
{
    /// <summary>
    /// Ellipse version of the store, holding Ellipse pixel values and EllipsF relative values.
    /// </summary>
    public class GeometryEllipses : EditableGeometry<Ellipse, EllipsF>
    {
    }

    public abstract class EditableGeometry<TAbsolute, TRelative> where TAbsolute : new() where TRelative : new()
    {
        /// <summary>
        /// DateTime ticks are 100 ns, so 5,000,000 ticks is half a second: the widest gap a precise
        /// search accepts.
        /// </summary>
        const long SAMPLING_PERIOD_TICKS = 5000000L;

        public readonly SortedList<DateTime, TAbsolute> AbsoluteCollection = new SortedList<DateTime, TAbsolute>();
        public readonly SortedList<DateTime, TRelative> RelativeKeyPoints = new SortedList<DateTime, TRelative>();

        /// <summary>
        /// Null whenever no track is loaded; GetDataByTime then falls back to AbsoluteCollection.
        /// </summary>
        private SortedList<DateTime, TRelative> _relativeTrackPoints;

        /// <summary>
        /// Set only by RecalculateFromRelative; while it is null, track lookups return a default
        /// TAbsolute.
        /// </summary>
        private Func<TRelative, TAbsolute> _currentToAbsolute;

        public IEnumerable<DateTime> TimePoints { get { return AbsoluteCollection.Keys; } }

        public DateTime BeginTime { get { return AbsoluteCollection.Any() ? AbsoluteCollection.First().Key : DateTime.MinValue; } }

        public DateTime EndTime { get { return AbsoluteCollection.Any() ? AbsoluteCollection.Last().Key : DateTime.MinValue; } }

        /// <summary>
        /// Replaces both collections and drops the track. SortedList.Add throws on a repeated key,
        /// but a dictionary input cannot hold one.
        /// </summary>
        public void LoadData(IDictionary<DateTime, TAbsolute> data, IDictionary<DateTime, TRelative> relativeData)
        {
            AbsoluteCollection.Clear();
            RelativeKeyPoints.Clear();
            _relativeTrackPoints = null;

            data.ForEach(d => 
            {
                AbsoluteCollection.Add(d.Key, d.Value);
            });

            relativeData.ForEach(d =>
            {
                RelativeKeyPoints.Add(d.Key, d.Value);
            });
        }
        
        public void LoadRelativeTrackData(IDictionary<DateTime, TRelative> relativeTrack)
        {
            if (relativeTrack != null && relativeTrack.Count > 0)
            {
                // A SortedList argument is kept by reference rather than copied, so later changes
                // to it by the caller show through here.
                _relativeTrackPoints = relativeTrack as SortedList<DateTime, TRelative> ?? new SortedList<DateTime, TRelative>(relativeTrack);
            }
            else
            {
                _relativeTrackPoints = null;
            }
        }

        public void ClearTrackData()
        {
            _relativeTrackPoints = null;
        }

        /// <summary>
        /// Overwrites each pixel key point whose time is in RelativeKeyPoints. Pixel keys with no
        /// relative partner are left as they are.
        /// </summary>
        public void RecalculateFromRelative(Func<TRelative, TAbsolute> toAbsolute)
        {
            _currentToAbsolute = toAbsolute;

            foreach (var relativeTrackPoint in RelativeKeyPoints)
            {
                AbsoluteCollection[relativeTrackPoint.Key] = toAbsolute(relativeTrackPoint.Value);
            }
        }

        public void SaveDataByTime(DateTime time, bool addIfNotExist, TAbsolute data, TRelative relativeData)
        {
            _relativeTrackPoints = null;

            // Finds an existing key within half a second of time, or MinValue if there is none.
            var frameTime = findNearestTime(time, AbsoluteCollection.Keys, true);

            if (addIfNotExist)
            {
                // Replacing the nearby key moves the key point to the exact save time. Example:
                // keys at 1.0 s, saving at 1.2 s leaves one key at 1.2 s.
                AbsoluteCollection.Remove(frameTime);
                RelativeKeyPoints.Remove(frameTime);

                AbsoluteCollection[time] = data;
                RelativeKeyPoints[time] = relativeData;
            }
            else if (frameTime != DateTime.MinValue)
            {
                AbsoluteCollection[frameTime] = data;
                RelativeKeyPoints[frameTime] = relativeData;
            }
        }

        /// <summary>
        /// Removes only an exact key match, unlike the half-second tolerance used when saving.
        /// </summary>
        public void RemoveDataByTime(DateTime time)
        {
            _relativeTrackPoints = null;

            if (AbsoluteCollection.ContainsKey(time))
            {
                AbsoluteCollection.Remove(time);
            }
            if (RelativeKeyPoints.ContainsKey(time))
            {
                RelativeKeyPoints.Remove(time);
            }
        }

        public void ClearData()
        {
            AbsoluteCollection.Clear();
            RelativeKeyPoints.Clear();
            _relativeTrackPoints = null;
        }

        public TAbsolute GetDataByTime(DateTime time)
        {
            if (_relativeTrackPoints != null && _relativeTrackPoints.Count > 0)
            {
                // A non-precise search always yields a key of the list: the nearest one, or the
                // first or last when time lies outside the range.
                var frameTime = findNearestTime(time, _relativeTrackPoints.Keys, false);
                TRelative relative;
                if (_relativeTrackPoints.TryGetValue(frameTime, out relative))
                {
                    return _currentToAbsolute == null ?  new TAbsolute() : _currentToAbsolute(relative);
                }
            }

            if (AbsoluteCollection.Count > 0)
            {
                var frameTime = findNearestTime(time, AbsoluteCollection.Keys, false);
                TAbsolute data;
                return !AbsoluteCollection.TryGetValue(frameTime, out data) ? new TAbsolute() : data;
            }

            return new TAbsolute();
        }

        public void Update(DateTime frameTime, TAbsolute data)
        {
            // Does nothing when no key points exist or frameTime reports IsEmpty, and also when no
            // key lies within half a second of frameTime.
            if (!AbsoluteCollection.Any() || frameTime.IsEmpty())
            {
                return;
            }

            var key = findNearestTime(frameTime, AbsoluteCollection.Keys, true);
            TAbsolute val;
            if (AbsoluteCollection.TryGetValue(key, out val))
            {
                AbsoluteCollection[key] = data;
            }
        }

        /// <summary>
        /// Binary search for time. On a miss, right ends just below time and left just above it,
        /// and the closer neighbour wins, with ties going to the earlier one. Example with keys 0
        /// s, 1 s, 2 s: 1.3 s gives 1 s and 1.6 s gives 2 s. A precise search for 3 s is 1 s from
        /// the nearest key, over the limit, so it returns MinValue.
        /// </summary>
        private DateTime findNearestTime(DateTime time, IList<DateTime> points, bool preciseSearch)
        {
            int count = points.Count;
            if (count == 0) return DateTime.MinValue;
            // Non-precise lookups clamp to the ends, so times before the first key or after the
            // last one map to that key.
            if (!preciseSearch)
            {
                if (time <= points[0]) return points[0];
                if (time >= points[count - 1]) return points[count - 1];
            }

            int left = 0, right = count - 1;
            // бинарный поиск
            while (left <= right)
            {
                int mid = left + (right - left) / 2;
                if (points[mid] == time)
                    return points[mid];
                if (points[mid] < time)
                    left = mid + 1;
                else
                    right = mid - 1;
            }

            // arr[rigt] < time < arr[left]
            int i = right, j = left;
            long timeTicks = time.Ticks, an = i >= 0 ? timeTicks - points[i].Ticks : long.MaxValue, bn = j < count ? points[j].Ticks - timeTicks : long.MaxValue;
            long minDif = an <= bn ? an : bn;
            DateTime nearestTime = an <= bn ? points[i] : points[j];
            if (preciseSearch && minDif > SAMPLING_PERIOD_TICKS) return DateTime.MinValue;
            return nearestTime;
        }
    }
}
