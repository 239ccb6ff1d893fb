/*
 * Time bounds that every fragment exposes, as Begin, End and a TimeRange.
 */
using System;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Video.Contracts.Model.TrackData
{
    public interface IFragmentBase
    {
        DateTime Begin { get;}
        DateTime End { get; }
        TimeRange Range { get; }
    }
}
