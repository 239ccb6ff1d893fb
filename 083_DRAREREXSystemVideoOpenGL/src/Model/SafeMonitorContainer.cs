/*
 * Wraps a MonitorContainer built from the root's CorbaRoot and exposes the same IMonitorContainer
 * members, so callers get an error after disposal instead of reaching a released container. Each
 * property and method first calls checkDisposed and then forwards its arguments and result
 * unchanged. Dispose and checkDisposed share the _isDisposed flag under _lock. Dispose may be
 * called explicitly or by the finalizer, but the inner container is disposed only once.
 */
using System;
using System.Collections.Generic;
using garvito.ngp.BusinessLayer;
using garvito.ngp.mmss.Monitor;

namespace DRAREREX.System.Video.OpenGL.Model
{
    class SafeMonitorContainer : IMonitorContainer, IDisposable
    {


        /// <summary>
        /// The wrapped container. It is created in the constructor, receives every forwarded call,
        /// and is disposed by the first call to Dispose only.
        /// </summary>
        private readonly IMonitorContainer _ngpContainer;
        /// <summary>
        /// Set to true once under _lock and never cleared. From then on every member except Dispose
        /// throws.
        /// </summary>
        private bool _isDisposed;

        /// <summary>
        /// Reads root.CorbaRoot here, so root must be non-null. The second constructor argument is
        /// passed as null.
        /// </summary>
        public SafeMonitorContainer(IRoot root)
        {
            _ngpContainer = new MonitorContainer(root.CorbaRoot, null);
        }

        /// <summary>
        /// Guards _isDisposed for both Dispose and checkDisposed. Those two can run on different
        /// threads, including the finalizer thread.
        /// </summary>
        private object _lock = new object();
        public RenderingResults<SVideoRenderingResults> ResultsVideo
        {
            get
            {
                checkDisposed();
                return _ngpContainer.ResultsVideo;
            }
        }

        public RenderingResults<SAppDataRenderingResults> ResultsAppData
        {
            get
            {
                checkDisposed();
                return _ngpContainer.ResultsAppData;
            }
        }

        public RenderingResults<STextRenderingResults> ResultsTextData
        {
            get
            {
                checkDisposed();
                return _ngpContainer.ResultsTextData;
            }
        }

        public garvito.ru.MMSS.MonitorR.Monitor Controller
        {
            get
            {
                checkDisposed();
                return _ngpContainer.Controller;
            }
        }

        public ulong AnyLastRenderedSampleTime()
        {
            checkDisposed();
            return _ngpContainer.AnyLastRenderedSampleTime();
        }

        public garvito.ru.MMSS.Endpoint CompressByAccessPoint(string vmdaStorageSourceAP, string archiveSourceAP, uint maxObjects, DateTime startTime, DateTime stopTime, TrackData[] trackIds)
        {
            checkDisposed();
            return _ngpContainer.CompressByAccessPoint(vmdaStorageSourceAP, archiveSourceAP, maxObjects, startTime, stopTime, trackIds);
        }

        public garvito.ru.MMSS.Endpoint CompressByIOR(garvito.ru.MMSS.StorageSource vmdaStorageSource, string archiveSourceIOR, uint maxObjects, DateTime startTime, DateTime stopTime, TrackData[] trackIds)
        {
            checkDisposed();
            return _ngpContainer.CompressByIOR(vmdaStorageSource, archiveSourceIOR, maxObjects, startTime, stopTime, trackIds);
        }

        public garvito.ru.MMSS.Export.Session CreateExportSession()
        {
            checkDisposed();
            return _ngpContainer.CreateExportSession();
        }

        public void Dispose()
        {
            lock (_lock)
            {
                // Only the first caller gets past this test. A repeated Dispose, or the finalizer
                // running after an explicit Dispose, returns here without touching the inner
                // container.
                if (_isDisposed)
                {
                    return;
                }
                // The flag is set inside the lock, but the inner container is disposed after the
                // lock is released. The field is cast because it is typed only as
                // IMonitorContainer.
                _isDisposed = true;
            }
            ((IDisposable)_ngpContainer).Dispose();
            // After an explicit Dispose the finalizer is skipped. When Dispose is entered from the
            // finalizer itself, this call has no further effect.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Routes through Dispose, so the shared flag decides whether the inner container still
        /// needs disposing.
        /// </summary>
        ~SafeMonitorContainer()
        {
            Dispose();
        }

        public void EnableHWDecoding(bool enable)
        {
            checkDisposed();
            _ngpContainer.EnableHWDecoding(enable);
        }

        public void FreeLastRenderedSampleTime(int portIndex)
        {
            checkDisposed();
            _ngpContainer.FreeLastRenderedSampleTime(portIndex);
        }

        public void GetTrackHistoryByAccessPoints(string[] vmdaSourcesAccessPoints, int sourcesCount, uint trackId, DateTime startTime, ref TrackFrame[] frames)
        {
            checkDisposed();
            _ngpContainer.GetTrackHistoryByAccessPoints(vmdaSourcesAccessPoints, sourcesCount, trackId, startTime, ref frames);
        }

        public void GetTrackHistoryByIOR(string[] vmdaSourcesIOR, int sourcesCount, uint trackId, DateTime startTime, ref TrackFrame[] frames)
        {
            checkDisposed();
            _ngpContainer.GetTrackHistoryByIOR(vmdaSourcesIOR, sourcesCount, trackId, startTime, ref frames);
        }

        public KeyValuePair<ulong, DateTime> LastRenderedSampleTime(int portIndex)
        {
            checkDisposed();
            return _ngpContainer.LastRenderedSampleTime(portIndex);
        }

        public garvito.ru.MMSS.StorageEndpoint Merge(IEnumerable<garvito.ru.MMSS.StorageSource> sources, DateTime beginTime, garvito.ru.MMSS.EStartPosition position, bool isReverse)
        {
            checkDisposed();
            return _ngpContainer.Merge(sources, beginTime, position, isReverse);
        }

        public garvito.ru.MMSS.MonitorR.EndpointRef Merge(IEnumerable<string> storageSourceAPs, DateTime beginTime, garvito.ru.MMSS.EStartPosition position, bool isReverse)
        {
            checkDisposed();
            return _ngpContainer.Merge(storageSourceAPs, beginTime, position, isReverse);
        }

        public void ReleaseTimeCompressor(garvito.ru.MMSS.Endpoint tc)
        {
            checkDisposed();
            _ngpContainer.ReleaseTimeCompressor(tc);
        }

        public void Render()
        {
            checkDisposed();
            _ngpContainer.Render();
        }

        /// <summary>
        /// The lock is held only for the flag test, not during the forwarded call that follows.
        /// Once disposed, it throws the base Exception type with a fixed message.
        /// </summary>
        private void checkDisposed()
        {
            lock (_lock)
            {
                if (_isDisposed)
                {
                    throw new Exception("MonitorContainer is disposed");
                }
            }
        }
    }
}
