/*
 * Orders time ranges by start only, so ranges with equal starts compare as equal whatever their
 * ends.
 */
using System.Collections.Generic;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Video.OpenGL.TrackData.Fragment
{
    public class BeginRangeComparer : IComparer<TimeRange>
    {
        public int Compare(TimeRange x, TimeRange y)
        {
            return x.Begin.CompareTo(y.Begin);
        }
    }
}
