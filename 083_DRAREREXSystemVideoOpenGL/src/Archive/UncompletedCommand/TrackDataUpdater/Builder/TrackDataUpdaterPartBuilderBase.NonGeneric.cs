/*
 * Abstract base for builders of track data updater parts: it only keeps the Enabled flag handed to
 * its constructor and leaves the built type, the build step and the support check to each
 * subclass.
 */
using System;
using DRAREREX.System.Video.Contracts.Model.TrackData;
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.Framework.UI.Contracts;

namespace DRAREREX.System.Video.OpenGL.Archive.UncompletedCommand.TrackDataUpdater.Builder
{
    public abstract class TrackDataUpdaterPartBuilderBase : ITrackDataUpdaterPartBuilder
    {
        public bool Enabled { get; set; }
        public abstract Type ConstructingType { get; }
        public abstract ITrackDataUpdaterPart Build(ITrack track);
        public abstract bool IsSupported(ITrackParams trackParams);

        protected TrackDataUpdaterPartBuilderBase(bool isEnabled)
        {
            Enabled = isEnabled;
        }
    }
}
