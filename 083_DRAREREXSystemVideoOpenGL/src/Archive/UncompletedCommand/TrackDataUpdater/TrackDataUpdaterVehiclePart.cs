/*
 * Converts vehicle search results into closed alert events on the track, flagged LPR or Vehicle
 * according to the request, and keeps only results with recognition details and recorded archive.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Norvivio.Bl.Events;
using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;
using DRAREREX.BusinessLayer.Contracts.SystemEvents;
using DRAREREX.BusinessLayer.Contracts.SystemEvents.AsyncProcessor;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Archive.Data;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.TrackUI;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Controllers.Archive;
using DRAREREX.System.Video.Contracts.Model.AsyncProcessor;
using DRAREREX.System.Video.Contracts.Model.TrackData;
using DRAREREX.System.Video.OpenGL.TrackData.Data;

namespace DRAREREX.System.Video.OpenGL.Archive.UncompletedCommand.TrackDataUpdater
{
	public class TrackDataUpdaterVehiclePart : TrackDataPagingSupportPartBase<VehicleQueryParams, IVehicleRequest, IDetectorSystemEvent>
	{
		public TrackDataUpdaterVehiclePart(ITrack track, IVehicleAsyncProcessor processor)
			: base(track, processor)
		{ }

		protected override ICollection<ITimelineTrackAlertEventData> TransformToEventData(IVehicleRequest request, IDetectorSystemEvent[] data)
		{
			var transformed = new List<ITimelineTrackAlertEventData>();
			foreach (var systemEvent in data)
			{
                // Only the first entry of the event's detail list is examined, and an event whose
                // first entry is missing or is not an EAutoRecognition is skipped.
                var eAutoRecognition = systemEvent.Details.Details.FirstOrDefault() as EAutoRecognition;
                if (eAutoRecognition != null)
				{
                    // For LPR requests, a recognition with no hypotheses is dropped; other
                    // requests keep it.
                    if (request.IsLPR && !eAutoRecognition.Hypotheses.Any()) continue;

					DateTime eventTime = systemEvent.Details.Timestamp.ToLocalTime();
					var timeRange = new TimeRange(eventTime, eventTime + Constants.ALERT_ARCHIVE_DELAY);
					TimeRange fragmentTimeRange;
					// When archive covers the window, the range found positions the flag and the
					// alert.
					if (Track.ArchiveFragments.HasRecordForRange(timeRange, out fragmentTimeRange))
					{
						var id = Guid.NewGuid();
						// The flag type is LPR when request.IsLPR is set and Vehicle otherwise.
						var trackData = new TrackFlagData(Track.Camera, request.IsLPR ? FlagType.LPR : FlagType.Vehicle, fragmentTimeRange.Begin,
							id, StringResources.Global_Details, "", "", -1) { DetectorEventArgs = systemEvent.Details };
						var eventData = new TrackAlertEventData(Track.Camera, AlertState.Types.EState.Closed,
							id, fragmentTimeRange, SegmentType.CreatedByVideoDetector, trackData, null);
						transformed.Add(eventData);
					}
				}
			}
			return transformed;
		}
	}
}
