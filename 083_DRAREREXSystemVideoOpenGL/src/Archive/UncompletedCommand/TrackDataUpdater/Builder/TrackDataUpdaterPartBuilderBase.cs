/*
 * Base for builders that each turn a track into one kind of updater part tied to a typed async
 * processor. Build null-checks the track, cancels the processor's requests for that track id, then
 * hands off to the subclass's CreateTrackData. Enabled and IsSupported let callers choose which
 * builders apply.
 */
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.Contracts.Model.TrackData;
using DRAREREX.Framework.UI.Contracts;
using System;
using DRAREREX.System.Video.Contracts.Model.AsyncProcessor;
using DRAREREX.Framework.BaseUtils;

namespace DRAREREX.System.Video.OpenGL.Archive.UncompletedCommand.TrackDataUpdater.Builder
{
    public abstract class TrackDataUpdaterPartBuilderBase<T> : ITrackDataUpdaterPartBuilder where T : IAsyncProcessor
    {
        public abstract Type ConstructingType { get; }

		protected T Processor { get; }

		protected TrackDataUpdaterPartBuilderBase(T processor, bool isEnabled)
        {
            Processor = processor;
			Enabled = isEnabled;
        }

        public bool Enabled { get; set; }
        
        public ITrackDataUpdaterPart Build(ITrack track)
        {
            Guard.ArgumentNotNull(track, "track");
            Processor.CancelRequests(track.Id);
            return CreateTrackData(track);
        }

        protected abstract ITrackDataUpdaterPart CreateTrackData(ITrack track);

        /// <summary>
        /// Default test: the builder applies only when the params report extended data.
        /// </summary>
        public virtual bool IsSupported(ITrackParams trackParams)
        {
            return trackParams.HasExtendedData;
        }
    }
}
