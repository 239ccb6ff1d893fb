/*
 * Reads the recorded path of a VMDA track from the monitor container, limited to the VMDA storages
 * behind the given archives. The constructor resolves each archive to a VMDA access point and
 * keeps that list for the object's lifetime. GetTrackHistory passes the list to the monitor and
 * turns each returned frame into a FrameInfo with its timestamp and bounding box.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Contracts.MediaSource;
using DRAREREX.BusinessLayer.Contracts.MonitorContainer;
using DRAREREX.BusinessLayer.Contracts.TimeCompressor;
using DRAREREX.BusinessLayer.NblServices.MediaSource;
using DRAREREX.Framework.BaseUtils;

namespace DRAREREX.BusinessLayer.NblServices
{
    public class VMDATrackHistoryReader : DRAREREX.BusinessLayer.Contracts.TimeCompressor.IVmdaTrackHistoryReader
    {
        readonly IMonitorContainer _monitor;
        readonly IList<IArchiveDataSource> _archives;
        readonly VmdaSourceImpl _vmdaSource;
        readonly IList<string> _vmdaAccessPoints = new List<string>();

        public IVmdaSource VmdaSource => _vmdaSource;

        public VMDATrackHistoryReader(IMonitorContainer monitor, IEnumerable<IArchiveDataSource> archives, IVmdaSource vmdaSource)
        {
            _monitor = monitor;
            _archives = new List<IArchiveDataSource>(archives);
            // The as cast yields null for any IVmdaSource that is not a VmdaSourceImpl, and that
            // null goes to Guard.ArgumentNotNull.
            _vmdaSource = Guard.ArgumentNotNull(vmdaSource as VmdaSourceImpl, nameof(vmdaSource));

            // Construction fails with StorageNotFound when no archive maps to a VMDA access point.
            if(!Init())
            {
                throw new StorageNotFound();
            }
        }

        public List<FrameInfo> GetTrackHistory(uint trackId, DateTime startingPoint)
        {
            TrackFrame[] track = null;
            // All collected access points are queried in one call, and the monitor fills track by
            // reference.
            _monitor.GetTrackHistoryByAccessPoints(_vmdaAccessPoints.ToArray(), _vmdaAccessPoints.Count, trackId, startingPoint, ref track);

            List<FrameInfo> result = new List<FrameInfo>();

            foreach(var item in track)
            {
                FrameInfo frame;

                // Frames are copied field by field in the order the monitor returned them.
                frame.frameTime = item.TimestampQword;
                frame.left = item.Left;
                frame.top = item.Top;
                frame.right = item.Right;
                frame.bottom = item.Bottom;

                result.Add(frame);
            }

            return result;
        }

        /// <summary>
        /// Archives without a VMDA storage source are skipped, and the result is true only if at
        /// least one access point was found.
        /// </summary>
        bool Init()
        {
            foreach (var archive in _archives)
            {
                if (_vmdaSource.TryGetStorageSource(archive, out var vmdaAccessPoint))
                {
                    _vmdaAccessPoints.Add(vmdaAccessPoint);
                }
            }

            return _vmdaAccessPoints.Count > 0;
        }

    }
}
