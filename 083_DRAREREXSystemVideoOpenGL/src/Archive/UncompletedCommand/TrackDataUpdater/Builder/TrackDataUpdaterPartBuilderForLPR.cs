/*
 * Builds LPR updater parts that all share one LPR async processor passed in at construction. The
 * builder starts disabled, and IsSupported accepts only track params that report extended data.
 */
using System;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.Contracts.Model.AsyncProcessor;
using DRAREREX.System.Video.Contracts.Model.TrackData;

namespace DRAREREX.System.Video.OpenGL.Archive.UncompletedCommand.TrackDataUpdater.Builder
{
    public class TrackDataUpdaterPartBuilderForLPR : TrackDataUpdaterPartBuilderBase
    {
        private readonly ILPRAsyncProcessor _processor;

        public TrackDataUpdaterPartBuilderForLPR(ILPRAsyncProcessor processor)
            : base(false)
        {
            _processor = processor.ArgumentNotNull("processor");
        }

        public override ITrackDataUpdaterPart Build(ITrack track)
        {
            track.ArgumentNotNull("track");
            // Requests still pending for this track id are cancelled before the new part is
            // constructed and subscribes to the processor's results.
            _processor.CancelAllRequestsForViewportId(track.Id);
            return new TrackDataUpdaterLPRPart(track, _processor);
        }

        public override bool IsSupported(ITrackParams trackParams)
        {
            return trackParams.HasExtendedData;
        }

        public override Type ConstructingType
        {
            get { return typeof(TrackDataUpdaterLPRPart); }
        }
    }
}
