/*
 * Orders fragments of any fragment type by their start, so equal starts compare as equal
 * regardless of other fields.
 */
using System.Collections.Generic;
using DRAREREX.System.Video.Contracts.Model.TrackData;

namespace DRAREREX.System.Video.OpenGL.TrackData.Fragment
{
    internal class FragmentComparer<T> : IComparer<T> where T : class, IFragmentBase
    {
        public int Compare(T x, T y)
        {
            return x.Begin.CompareTo(y.Begin);
        }
    }
}
