/*
 * Builds updater parts for a track. Enabled can be switched on or off, ConstructingType gives the
 * type built, and IsSupported checks track params.
 */
using System;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.System.Video.Contracts.Model.TrackData;

namespace DRAREREX.System.Video.Contracts.Model
{
    public interface ITrackDataUpdaterPartBuilder
    {
        bool Enabled { get; set; }
        Type ConstructingType { get; }

        ITrackDataUpdaterPart Build(ITrack track);

        bool IsSupported(ITrackParams trackParams);
    }
}
