/*
 * Reads the track history of one object from a scene-description source across one or more
 * archives. The constructor resolves a storage access point for each archive through
 * VmdaSourceImpl.TryGetStorageSource. It throws StorageNotFound when none resolves.
 * GetTrackHistory then queries the monitor with those points and turns each returned frame into a
 * FrameInfo.
 */
using garvito.ngp.BusinessLayer;
using garvito.ngp.BusinessLayer.Archive;
using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Contracts.MediaSource;
using DRAREREX.BusinessLayer.Contracts.MonitorContainer;
using DRAREREX.BusinessLayer.Contracts.TimeCompressor;

namespace DRAREREX.BusinessLayer.NblServices.LegacyComponentsImpl
{
	using garvito.ngp.Common;
	using garvito.ngp.mmss.Monitor;

	internal class VMDATrackHistoryReader : IVmdaTrackHistoryReader
	{
		private IMonitorContainer _monitor;
		private IList<IArchiveDataSource> _archives;
		private VmdaSourceImpl _vmdaSource;

		public VMDATrackHistoryReader(IMonitorContainer monitor, IArchiveDataSource archive, IVmdaSource vmdaSource)
			: this(monitor, new[] { archive }, vmdaSource)
		{
		}

		public VMDATrackHistoryReader(IMonitorContainer monitor, IEnumerable<IArchiveDataSource> archives, IVmdaSource vmdaSource)
		{
			_monitor = monitor;
			_archives = new List<IArchiveDataSource>(archives);
			// Only VmdaSourceImpl is accepted; any other IVmdaSource type casts to null and is
			// passed to the null guard.
			_vmdaSource = GuardBl.ArgumentNotNull(vmdaSource as VmdaSourceImpl, "vmdaSource");
			if (!Init())
				throw new StorageNotFound();
		}

		public IList<IArchiveDataSource> Archives { get { return _archives; } }

		public IVmdaSource VmdaSource { get { return _vmdaSource; } }


		/// <summary>
		/// Initialized before the constructor body runs, so Init can fill it. Archives without an
		/// access point are skipped without notice.
		/// </summary>
		private IList<string> _vmdaAccessPoints = new List<string>();

		public List<FrameInfo> GetTrackHistory(uint trackId, DateTime startingPoint)
		{
			var trackFrames = new TrackFrame[]{};
			_monitor.GetTrackHistoryByAccessPoints(_vmdaAccessPoints.ToArray(), _vmdaAccessPoints.Count, trackId, startingPoint, out trackFrames);

			var res = new List<FrameInfo>();
			foreach (var tf in trackFrames)
			{
				// Copies the timestamp and the left, top, right and bottom edges of each frame
				// unchanged.
				var r = new FrameInfo
				{
					frameTime = tf.TimestampQword,
					left = tf.Left,
					top = tf.Top,
					right = tf.Right,
					bottom = tf.Bottom,
				};
				res.Add(r);
			}
			return res;
		}

		private bool Init()
		{
			foreach (var arc in _archives)
			{
				string accessPoint;
				if (_vmdaSource.TryGetStorageSource(arc, out accessPoint))
				{
					_vmdaAccessPoints.Add(accessPoint);
				}

			}

			return _vmdaAccessPoints.Count > 0;
		}

	}
}
