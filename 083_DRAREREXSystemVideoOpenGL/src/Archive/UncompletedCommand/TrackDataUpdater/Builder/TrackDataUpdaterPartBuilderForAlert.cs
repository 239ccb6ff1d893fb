/*
 * Builds TrackDataUpdaterAlertPart instances over an IQueryReactedAlertsAsyncProcessor; passing
 * true to the base makes it enabled from construction, and the inherited Build cancels the track's
 * pending requests before CreateTrackData runs.
 */
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.Contracts.Model.AsyncProcessor;
using DRAREREX.System.Video.Contracts.Model.TrackData;
using System;
using DRAREREX.Framework.UI.Contracts;

namespace DRAREREX.System.Video.OpenGL.Archive.UncompletedCommand.TrackDataUpdater.Builder
{
    public class TrackDataUpdaterPartBuilderForAlert : TrackDataUpdaterPartBuilderBase<IQueryReactedAlertsAsyncProcessor>
    {
        public TrackDataUpdaterPartBuilderForAlert(IQueryReactedAlertsAsyncProcessor processor)
            : base(processor, true)
        {

        }

        protected override ITrackDataUpdaterPart CreateTrackData(ITrack track)
        {
            return new TrackDataUpdaterAlertPart(track, Processor);
        }

        /// <summary>
        /// Replaces the base extended-data test: this builder applies whenever the params report
        /// alerts.
        /// </summary>
        public override bool IsSupported(ITrackParams trackParams)
        {
            return trackParams.HasAlerts;
        }

        public override Type ConstructingType
        {
            get { return typeof (TrackDataUpdaterAlertPart); }
        }
    }
}
