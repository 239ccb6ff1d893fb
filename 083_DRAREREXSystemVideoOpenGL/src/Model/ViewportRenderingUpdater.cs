/*
 * Pulls the latest rendering and tracking results out of the monitor container and pushes them
 * into the per-viewport video data of a VideoDataCollection. UpdateVideoAndTracking is the only
 * entry point. It stores the collection and the id maps in fields, then processes video, text
 * event and VMDA tracking results in that order, and finally raises OnUpdated on each viewport
 * whose texture changed. Results are keyed by the container's viewport number and translated to
 * internal viewport ids through the NgpViewportIds maps or the collection's own internal-viewport
 * pairs. Each per-viewport step catches and logs its own exceptions, so one failing viewport
 * doesn't stop the others.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts.MonitorContainer;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;


namespace DRAREREX.System.Video.OpenGL.Model
{
	internal class ViewportRenderingUpdater
	{
		private readonly IMonitorContainer _ngpContainer;
		private static readonly ILogger Log = DRAREREX.Framework.BaseUtils.Logging.Log.WithContext<ViewportRenderingUpdater>();

		/// <summary>
		/// These two fields are set on each UpdateVideoAndTracking call and read by the private
		/// steps, which assume that call has already stored them.
		/// </summary>
		[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "It is my legacy.")]
		private VideoDataCollection _sourceCollection;
		private NgpViewportIds _ngpViewportIdToInternalId;

		public ViewportRenderingUpdater(IMonitorContainer ngpContainer)
		{
			_ngpContainer = Guard.ArgumentNotNull(ngpContainer, "ngpContainer");
		}

		/// <summary>
		/// Returns the internal ids of viewports whose texture was accepted. The same list drives
		/// the OnUpdated calls, so a viewport changed only by text or tracking data gets no
		/// OnUpdated.
		/// </summary>
		public IEnumerable<int> UpdateVideoAndTracking(VideoDataCollection sourceCollection, NgpViewportIds ngpViewportIdToInternalId)
		{
			_sourceCollection = Guard.ArgumentNotNull(sourceCollection, "sourceCollection");
			_ngpViewportIdToInternalId = Guard.ArgumentNotNull(ngpViewportIdToInternalId, "ngpViewportIdToInternalId");

			// Video comes first, so in live mode tracking data is flushed to the new frame's time
			// before updateVmdaTracking adds fresh results.
			var updatedViewports = processVideoRenderingResults(_ngpContainer.ResultsVideo);
			processTextRenderingResults(_ngpContainer.ResultsTextData);
			updateVmdaTracking();

			updatedViewports.ForEach(viewportInternalId =>
				{
					try
					{
						// OnUpdated(false) runs only after text and tracking were applied; a
						// viewport with no video data yields null and is skipped.
						_sourceCollection.GetVideoData(viewportInternalId)?.OnUpdated(false);
					}
					catch (Exception ex)
					{
						Log.Error(ex, $"Cannot completed Updated for viewport={viewportInternalId}");
					}
				});
			return updatedViewports;
		}

		private void processTextRenderingResults(IEnumerable<STextRenderingResults> textRenderingResults)
		{
			// Empty text results (Length 0) are dropped before any lookup, and viewports missing
			// from ForTextEventSourcesMap are ignored.
			foreach (var textEventLog in textRenderingResults.Where(o => o.Length > 0))
			{
				var ngpViewport = textEventLog.Viewport;
				if (_ngpViewportIdToInternalId.ForTextEventSourcesMap.TryGetValue(ngpViewport, out var viewportInternalId))
				{
					try
					{
						var videoData = _sourceCollection.GetVideoData(viewportInternalId);
						if (videoData != null)
						{
							// Both ends of the event's time span are converted from the
							// container's qword timestamps before the text source is updated.
							var beginTime = textEventLog.TimestampQword.FromTimestampQword();
							var endTime = textEventLog.TimestampQwordEnd.FromTimestampQword();
							videoData.TextEventSourceData.UpdateData(textEventLog, beginTime, endTime, videoData.InLiveMode);
						}
					}
					catch (Exception ex)
					{
						Log.Error(ex, $"Cannot render TextEventSource for viewport={viewportInternalId}, ngpViewport=#{ngpViewport}");
					}
				}
			}
		}

		/// <summary>
		/// Keeps one result per container viewport, the one with the greatest timestamp, then
		/// offers it to every internal viewport bound to that container viewport, since one
		/// container viewport can feed several internal ones.
		/// </summary>
		private List<int> processVideoRenderingResults(RenderingResults<SVideoRenderingResults> renderingResultsVideo)
		{
			if (renderingResultsVideo.Empty())
				return new List<int>();  // no result, nothing to update

			var updatedViewports = new List<int>();

			// makr all viewports is obsolete
			var obsoleteViewports = new HashSet<int>();

			// select only last results with greatest timestamp
			var videoResults = new Dictionary<int, (DateTime, SVideoRenderingResults)>();
			renderingResultsVideo.ForEach(item =>
				{
					var position = item.TimestampQword.FromTimestampQword();
					// The first result for a viewport is stored and marked obsolete until some
					// internal viewport accepts it.
					if (!videoResults.TryGetValue(item.Viewport, out var result))
					{
						// this is first result from ngpViewport
						videoResults.Add(item.Viewport, (position, item));

						// all viewports is obsolete by default
						obsoleteViewports.Add(item.Viewport);
					}
					else
					{
						// Because the test is <=, a later item with the same timestamp replaces
						// the earlier one, while an older item is dropped. For example, timestamps
						// 10, 12, 12 for viewport 5 keep the third item.
						if (result.Item1 <= position)
						{
							// this is the next result from ngpViewport
							videoResults[item.Viewport] = (position, item);
							Log.Trace($"Get more one texture for ngpViewport=#{item.Viewport}, request={item.Cookie}, position={position.ToLocalTime():o}");
						}
					}
				});

			// apply new textures
			_sourceCollection.GetInternalViewports().ForEach(item =>
				{
					// GetInternalViewports yields pairs of internal id (Key) and container
					// viewport (Value).
					var ngpViewport = item.Value;
					if (videoResults.TryGetValue(ngpViewport, out var videoData))
					{
						var viewportInternalId = item.Key;
						var data = _sourceCollection.GetVideoData(viewportInternalId);
						if (data != null)
						{
							try
							{
								// When Update returns false, the container viewport stays in the
								// obsolete set and the internal id stays out of the result.
								if (data.Update(videoData.Item2, videoData.Item1))
								{
									updatedViewports.Add(viewportInternalId);
									obsoleteViewports.Remove(ngpViewport);

									// In live mode without time compression, buffered tracking
									// data is flushed up to this frame's time.
									if (data.InLiveMode && !data.TimeCompressorMode)
									{
										data.VmdaTrackingData?.FlushTrackingDataToVideoTime(videoData.Item1);
									}
								}
							}
							catch (Exception ex)
							{
								Log.Error(ex, $"Cannot Update texture for viewport={viewportInternalId}, ngpViewport=#{ngpViewport}, request={Requs(videoData)}, position={Pos(videoData)}");
							}
						}
					}
				});

			// make report about obsolete textures
			if (obsoleteViewports.Any())
				Log.Trace($"Get obsolete textures for ngpViewport=[#{string.Join(" ,#",obsoleteViewports)}]");


			return updatedViewports;

			// ReSharper disable once InconsistentNaming
			string Requs(in (DateTime, SVideoRenderingResults) result) => string.Format("{0}", result.Item2.Cookie);
			string Pos(in (DateTime, SVideoRenderingResults) result) => $"{result.Item1.ToLocalTime():o}";
		}

		/// <summary>
		/// Applies app-data tracking results first, recording which container viewports sent any,
		/// then cleans orphan objects for mapped viewports that sent nothing this round.
		/// </summary>
		private void updateVmdaTracking()
		{
			// process all data
			var aliveViewports = new HashSet<int>();

			// at first we process all data
			foreach (var vmdaData in _ngpContainer.ResultsAppData)
			{
				if (_ngpViewportIdToInternalId.ForVmdaTrackingMap.TryGetValue(vmdaData.Viewport, out var viewportInternalId))
				{
					try
					{
						// A viewport counts as alive once it is mapped, even if its video data is
						// missing or the update below throws.
						aliveViewports.Add(vmdaData.Viewport);
						var videoData = _sourceCollection.GetVideoData(viewportInternalId);
						// The pattern binds vmdaTrackingData even when it is null; the ?. and ==
						// true limit the branch to data that tracks this container viewport.
						if (videoData?.VmdaTrackingData is var vmdaTrackingData && vmdaTrackingData?.HasTrackingViewPort(vmdaData.Viewport) == true)
						{
							// A live, uncompressed viewport that has rendered a frame stamps
							// tracking with that frame's time. Otherwise the overload without a
							// time is used, e.g. while LastRenderedFrameTime is still
							// DateTime.MinValue.
							if (videoData.InLiveMode && !videoData.TimeCompressorMode && videoData.LastRenderedFrameTime != DateTime.MinValue)
							{
								vmdaTrackingData.UpdateTrackingData(vmdaData, videoData.LastRenderedFrameTime);
							}
							else
							{
								vmdaTrackingData.UpdateTrackingData(vmdaData);
							}
						}
					}
					catch (Exception ex)
					{
						Log.Error(ex, $"Cannot UpdateTrackingData for viewport={viewportInternalId}, ngpViewport=#{vmdaData.Viewport}");
					}
				}
			}

			// then clear unuset tracking data for each ngpViewports
			foreach (var binding in _ngpViewportIdToInternalId.ForVmdaTrackingMap
				.Where(p => !aliveViewports.Contains(p.Key)))
			{
				try
				{
					var videoData = _sourceCollection.GetVideoData(binding.Value);
					// Cleanup is skipped in archive mode with playback stopped, or in time
					// compressor mode. Because && binds before ||, time compressor mode alone is
					// enough to skip it.
					if (videoData?.InArchiveMode == true && videoData?.ArchiveConnection?.Playing == false || videoData?.TimeCompressorMode == true)
					{
						// in paused archive or time compress mode, leave unused data
					}
					else
					{
						// if we have unused data, clean them up
						videoData?.VmdaTrackingData?.CleanOrphanObjects();
					}
				}
				catch (Exception ex)
				{
					Log.Error(ex, $"Cannot CleanOrphanObjects for viewport={binding.Value}, ngpViewport=#{binding.Key}");
				}
			}
		}
	}
}
