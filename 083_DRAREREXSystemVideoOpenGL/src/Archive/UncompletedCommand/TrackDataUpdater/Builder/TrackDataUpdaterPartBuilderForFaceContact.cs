/*
 * Builds TrackDataUpdaterFaceContactPart instances over an IFaceContactAsyncProcessor; the
 * inherited Build null-checks the track and cancels its pending requests on this processor before
 * CreateTrackData is called.
 */
using System;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.Contracts.Model.AsyncProcessor;
using DRAREREX.System.Video.Contracts.Model.TrackData;

namespace DRAREREX.System.Video.OpenGL.Archive.UncompletedCommand.TrackDataUpdater.Builder
{
    public class TrackDataUpdaterPartBuilderForFaceContact : TrackDataUpdaterPartBuilderBase<IFaceContactAsyncProcessor>
    {
        /// <summary>
        /// Passing false leaves Enabled off until a caller sets it; support uses the base
        /// extended-data test.
        /// </summary>
        public TrackDataUpdaterPartBuilderForFaceContact(IFaceContactAsyncProcessor processor)
            : base(processor, false)
        {

        }

        protected override ITrackDataUpdaterPart CreateTrackData(ITrack track)
        {
            return new TrackDataUpdaterFaceContactPart(track, Processor);
        }

        public override Type ConstructingType
        {
            get { return typeof(TrackDataUpdaterFaceContactPart); }
        }
    }
}
