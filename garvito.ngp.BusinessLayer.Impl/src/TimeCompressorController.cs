using System;
using DRAREREX.BusinessLayer.Contracts.MonitorContainer;
using garvito.ngp.Common;

namespace garvito.ngp.BusinessLayer.Impl
{
    /// <summary>
    /// Time-compressed playback of a camera's recordings in the monitor: the compressor's video goes to view 0, which
    /// is the monitor's port 1 (its viewport ids start at 1), its VMDA objects to port 101 (the object data of port
    /// 1). The monitor connects it when it is first given a texture to draw into; it starts paused.
    /// </summary>
    internal class TimeCompressorController : ITimeCompressorController
    {
        private readonly Guid _connection = Guid.NewGuid();
        private readonly IMonitorContainer _monitor;
        private readonly string _source;
        private readonly string _vmdaSource;
        private readonly DateTime _startingPoint;
        private readonly uint _maxObjects;
        private bool _connected;

        public TimeCompressorController(IMonitorContainer monitor, string source, string vmdaSource, DateTime startingPoint, uint maxObjects)
        {
            _monitor = monitor;
            _source = source;
            _vmdaSource = vmdaSource;
            _startingPoint = startingPoint;
            _maxObjects = maxObjects;
        }

        public int VideoPort
        {
            get { return 0; }
        }

        public int VmdaPort
        {
            get { return 100 + MonitorPort; }
        }

        private int MonitorPort
        {
            get { return VideoPort + 1; }
        }

        public void SetRenderingParams(int width, int height, int texture)
        {
            VideoRenderToTextureParams video = new VideoRenderToTextureParams(width, height, texture, true, EStream.Auto);
            if (_connected)
            {
                _monitor.SetPortParams(MonitorPort, video);
                return;
            }
            _monitor.ConnectTimeCompressor(_connection, MonitorPort, VmdaPort, _source, _vmdaSource, _maxObjects, _startingPoint, DateTime.UtcNow,
                null, video, new AppDataParams(Utils.MakeFourcc('V', 'M', 'D', 'A'), MonitorPort));
            _connected = true;
        }

        public void Resume()
        {
            _monitor.SetArchivePlaySpeed(_connection, 1, 1);
        }

        public void Pause()
        {
            _monitor.SetArchivePlaySpeed(_connection, 0, 1);
        }

        public void AdvanceFrame()
        {
            _monitor.AdvanceArchiveFrame(_connection);
        }

        public void Dispose()
        {
            if (_connected)
                _monitor.DisconnectTimeCompressor(_connection, MonitorPort, VmdaPort, _source);
            _connected = false;
        }
    }
}
