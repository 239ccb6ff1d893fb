/*
 * Groups the data-loading parts of one track, keyed by each part's Identity, and passes the parts'
 * events up as its own. Requests are routed to parts by range and mode. Dispose sets a flag first,
 * so later adds, requests and forwarded events become no-ops. Each removed part is unsubscribed,
 * has its requests cancelled and is disposed.
 */
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.OpenGL.TrackData;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace DRAREREX.System.Video.OpenGL.Archive.UncompletedCommand.TrackDataUpdater
{
	public class TrackDataUpdater : IDisposable
	{
		private readonly ConcurrentDictionary<Guid, ITrackDataUpdaterPart> _updaterParts;
		private bool _isDisposed;

		public TrackDataUpdater(Track track, IEnumerable<ITrackDataUpdaterPart> updaterParts)
		{
			Track = track.ArgumentNotNull(nameof(track));
			_updaterParts = new ConcurrentDictionary<Guid, ITrackDataUpdaterPart>();

			// Parts with an Identity that is already present are skipped by AddPart, so duplicates
			// in the input are dropped.
			updaterParts.ForEach(AddPart);
		}

		public Track Track { get; private set; }

		public bool IsTracksUpdating => _updaterParts.Values.Any(p => p.IsTrackUpdating);

		public event KeyValueDataEventHandler<TimeRange, ITrackParams> FragmentDownloaded;

		public event EventHandler RequestStarted;

		public event DataEventHandler<TimeRange> RequestCompleted;

		public event DataEventHandler<ProgressInfo> TrackDataUpdaterPartProgressChanged;

		public void AddPart(ITrackDataUpdaterPart partUpdater)
		{
			if (_isDisposed)
				return;

			// A part is subscribed only when it was actually added, so it is never subscribed
			// twice.
			if (_updaterParts.TryAdd(partUpdater.Identity, partUpdater))
			{
				subscribePart(partUpdater);
			}
		}

		/// <summary>
		/// Removes only the first part of type T, if there is one; when none is found, the null
		/// check in removePart makes this a no-op.
		/// </summary>
		public void RemovePart<T>()
			where T : ITrackDataUpdaterPart
		{
			var trackDataUpdaterPart = GetTrackDataPartByType<T>();
			removePart(trackDataUpdaterPart);
		}

		public void RemovePart(ITrackDataUpdaterPart updaterPart)
		{
			removePart(updaterPart);
		}

		public void Dispose()
		{
			if (_isDisposed)
				return;

			_isDisposed = true;

			// Loops until the dictionary is empty, so parts added while the keys are being walked
			// are removed too.
			while (_updaterParts.Count > 0)
				_updaterParts.Keys.ForEach(removePart);
		}

		private void subscribePart(ITrackDataUpdaterPart partUpdater)
		{
			partUpdater.FragmentDownloaded += trackDataUpdaterPart_FragmentDownloaded;
			partUpdater.RequestStarted += trackDataUpdaterPart_RequestStarted;
			partUpdater.RequestCompleted += trackDataUpdaterPart_RequestCompleted;
			partUpdater.CurrentUpdaterProgressChanged += trackDataUpdater_TrackDataUpdaterPartProgressChanged;
		}

		private void releasePart(ITrackDataUpdaterPart part)
		{
			part.FragmentDownloaded -= trackDataUpdaterPart_FragmentDownloaded;
			part.RequestStarted -= trackDataUpdaterPart_RequestStarted;
			part.RequestCompleted -= trackDataUpdaterPart_RequestCompleted;
			part.CurrentUpdaterProgressChanged -= trackDataUpdater_TrackDataUpdaterPartProgressChanged;
			part.CancelAllRequestsForViewportId();
			part.Dispose();
		}

		/// <summary>
		/// Any part loading the range under the given filter makes this true; a disposed updater
		/// always reports false.
		/// </summary>
		public bool IsRangeLoading(ITrackParams trackParams, TimeRange range)
		{
			if (_isDisposed)
				return false;

			return _updaterParts.Values.Any(part => part.IsRangeLoading(trackParams, range));
		}

		public void CancelAllRequests()
		{
			if (_isDisposed)
				return;

			_updaterParts.Values.ForEach(part =>
			{
				part.CancelAllRequestsForViewportId();
				return;
			});
		}

		public IEnumerable<ITrackDataUpdaterPart> GetTrackUpdaterParts()
		{
			return _updaterParts.Values;
		}

		public T GetTrackDataPartByType<T>()
		{
			return _updaterParts.Values.OfType<T>().FirstOrDefault();
		}

		public bool SendTrackDataRequest(TimeRange rangeToRequest, ArchiveParams archiveParams, bool extended = false, bool anyway = false)
		{
			if (_isDisposed)
				return false;

			bool requestSent = false;
			var oldUpdaterParts = _updaterParts.Values;
			if (!extended)
			{
				// A close range, or the anyway flag, sends the request to every part, with the
				// last argument forced true for archive parts.
				if (rangeToRequest.IsCloseRange() | anyway)
				{
					oldUpdaterParts.ForEach(o =>
					{
						requestSent |= o.SendTrackDataRequests(rangeToRequest, archiveParams.Limit, anyway || o is TrackDataUpdaterArchivePart);
					});
				}
				else
				{
					// Так как границы мы обновляем отдельно то отправляем только одни часть.
					TrackDataUpdaterArchivePart archivePart = oldUpdaterParts.OfType<TrackDataUpdaterArchivePart>().FirstOrDefault();
					// Far ranges go only to the first archive part, with the last argument false;
					// without such a part nothing is sent.
					requestSent |= archivePart != null && archivePart.SendTrackDataRequests(rangeToRequest, archiveParams.Limit, false);
				}
				return requestSent;
			}

			// Only the last flag is set, so just the parts that accept this filter get the
			// extended request, always with the last argument true.
			TrackParams extendedFilter = new TrackParams(false, false, false, false, extended);
			oldUpdaterParts
				.Where(part => part.IsSupported(extendedFilter))
				.ForEach(o =>
				{
					requestSent |= o.SendTrackDataRequests(rangeToRequest, archiveParams.Limit, true);
				});
			return requestSent;
		}

		private void removePart(ITrackDataUpdaterPart part)
		{
			if (part == null)
				return;

			removePart(part.Identity);
		}

		/// <summary>
		/// TryRemove makes release happen once, even if two callers remove the same part.
		/// </summary>
		private void removePart(Guid partIdentity)
		{
			if (_updaterParts.TryRemove(partIdentity, out var updaterPart))
			{
				releasePart(updaterPart);
			}
		}

		private void trackDataUpdaterPart_FragmentDownloaded(object sender, KeyValueDataEventArgs<TimeRange, ITrackParams> e)
		{
			if (_isDisposed)
				return;
			CallHelper.Call(FragmentDownloaded, this, e.Key, e.Value);
		}

		private void trackDataUpdaterPart_RequestStarted(object sender, EventArgs e)
		{
			if (_isDisposed)
				return;
			CallHelper.Call(this, RequestStarted);
		}

		private void trackDataUpdaterPart_RequestCompleted(object sender, DataEventArgs<TimeRange> e)
		{
			if (_isDisposed)
				return;
			CallHelper.Call(RequestCompleted, this, e.Data);
		}

		private void trackDataUpdater_TrackDataUpdaterPartProgressChanged(object sender, DataEventArgs<ProgressInfo> e)
		{
			if (_isDisposed)
				return;
			CallHelper.Call(TrackDataUpdaterPartProgressChanged, this, e.Data);
		}
	}
}
