/*
 * Wraps one time compressor created from a camera and runs its playback under a single lock. Reset
 * swaps in a new compressor and at once hands it the GL control's size and a texture name taken
 * from the Drawer. Play, Pause and NextFrame forward to the compressor and record whether playback
 * is running. They do nothing until Reset has created a compressor, and they do nothing again
 * after Dispose.
 */
using System;
using garvito.ngp.mmss.Monitor;
using garvito.ngp.BusinessLayer;
using DRAREREX.BusinessLayer.Contracts.MonitorContainer;

namespace NVMP
{
    internal class CompressorController : IDisposable
    {
        private IMonitorContainer _monitor;
        private GlMonitorControl _glMonitor;
        private Drawer _drawer;

        private ICamera _source;
        private ITimeCompressorController _compressed;
        private bool _isRunning;

        private object _lockThis = new object();

        public CompressorController(IMonitorContainer monitor, GlMonitorControl glMonitor, Drawer drawer)
        {
            _monitor = monitor;
            _glMonitor = glMonitor;
            _drawer = drawer;
            // Puts the shared Drawer on layout 0. The Layout setter returns early when the value
            // is unchanged, so textures are rebuilt only if the drawer was on another layout.
            _drawer.Layout = 0;
        }

        public void Reset(ICamera source, DateTime startingPoint, uint maxObjects)
        {
            lock (_lockThis)
            {
                // A null source leaves the current source and compressor as they are.
                if (source == null) return;
                // The previous compressor is disposed before it is replaced, so at most one is
                // held at a time.
                if (_compressed != null) _compressed.Dispose();
                _source = source;
                _compressed = source.CreateTimeCompressor(_monitor, startingPoint, maxObjects, source.DefaultArchive);
                ResetRenderingParams();
            }
        }

        public void ResetRenderingParams(short width, short height)
        {
            lock (_lockThis)
            {
                // The compressor's video port serves as the index into the Drawer's texture array.
                // The texture name stored at that index is passed on together with the width and
                // height.
                short texture = (short)_compressed.VideoPort;
                _compressed.SetRenderingParams(width, height, (int)_drawer.GetTexture(texture));
            }
        }

        public void ResetRenderingParams()
        {
            ResetRenderingParams((short)_glMonitor.Width, (short)_glMonitor.Height);
        }

        public ICamera Source
        {
            get { lock (_lockThis) return _source; }
        }

        public void Play()
        {
            lock (_lockThis)
            {
                if (_compressed == null) return;
                _compressed.Resume();
                _isRunning = true;
            }
        }

        public void Pause()
        {
            lock (_lockThis)
            {
                if (_compressed == null) return;
                _compressed.Pause();
                _isRunning = false;
            }
        }

        public void NextFrame()
        {
            lock (_lockThis)
            {
                if (_compressed == null) return;
                _compressed.AdvanceFrame();
                // Stepping a single frame leaves playback paused, so IsRunning reports false
                // afterwards.
                _isRunning = false;
            }
        }

        public bool IsRunning
        {
            get { lock (_lockThis) return _isRunning; }
        }

        public short VmdaPort
        {
            get { lock (_lockThis) return (short)_compressed.VmdaPort; }
        }

        public void Dispose()
        {
            lock (_lockThis)
            {
                if (_compressed != null)
                {
                    _compressed.Dispose();
                    // Clearing the field makes later Play, Pause and NextFrame calls return
                    // without effect. Source keeps its last value.
                    _compressed = null;
                }
                _isRunning = false;
            }
        }
    }
}
