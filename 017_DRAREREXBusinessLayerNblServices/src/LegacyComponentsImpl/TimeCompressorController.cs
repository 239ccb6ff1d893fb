/*
 * Drives time-compressed archive playback of one camera on a monitor. Construction resolves the
 * video and VMDA storage access points for the archive, asks the monitor for a compressor
 * endpoint, then creates the archive group. SetRenderingParams later configures the video and VMDA
 * ports and, on its first successful run only, connects both ports to that endpoint; Resume, Pause
 * and AdvanceFrame steer the group. Dispose disconnects the ports, destroys the group and releases
 * the compressor, and one lock guards the ports, the connection flag and disposal.
 */
using System;
using garvito.ngp.BusinessLayer;
using Drarerex.Ngp.BusinessLayer.Configuration;
using DRAREREX.BusinessLayer.Utility;
using System.Linq;
using Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl;
using Drarerex.Ngp.BusinessLayer.Impl;
using garvito.ngp.Common;
using garvito.ngp.Common.Logging;
using garvito.ngp.mmss.Monitor;
using garvito.ru.MMSS;
using garvito.ru.MMSS.MonitorR;
using TrackData = garvito.ngp.mmss.Monitor.TrackData;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.Nbl;
using garvito.ngp.BusinessLayer.Archive;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Contracts.MediaSource;
using DRAREREX.BusinessLayer.Contracts.MonitorContainer;

namespace DRAREREX.BusinessLayer.NblServices.LegacyComponentsImpl
{
    internal class TimeCompressorController : ITimeCompressorController
    {
        private int _portVideo;
        /// <summary>
        /// The video port defaults to 0 and the VMDA port to 1, so the default ports differ, which
        /// the five-argument SetRenderingParams also requires of any ports it is given.
        /// </summary>
        private int _portVmda = 1;
        private DRAREREX.BusinessLayer.Contracts.LogicalObjects.Nbl.INblCamera _camera;
        private string _storageAccessPoint = string.Empty;
        private IMonitorContainer _monitor;
        private DateTime _startingPoint;
        private DateTime _stopTime;
        private uint _maxObjects;
        private VmdaSourceImpl _vmdaSource;
        /// <summary>
        /// Compressor endpoint from the monitor. It stays null when the VMDA storage could not be
        /// resolved; SetRenderingParams then only logs an error and Dispose skips the release.
        /// </summary>
        private Endpoint _compressed;
        private Robust<garvito.ru.MMSS.MonitorR.ArchiveGroup> _group;
        /// <summary>
        /// Set once both ports have been connected to _compressed, so later SetRenderingParams
        /// calls only update the port parameters.
        /// </summary>
        private bool _addedToMonitor = false;
        private bool _disposed = false;
        private object _lockThis = new object();
        private TrackId[] _trackIds;

        /// <summary>
        /// Order matters here. Archive and _vmdaSource must be set before Init, which reads both,
        /// and any failure inside Init surfaces as TimeCompressorError before the group is created.
        /// The vmdaSource is cast with as, so an IVmdaSource that is not a VmdaSourceImpl reaches
        /// ArgumentNotNull as null.
        /// </summary>
        public TimeCompressorController(DRAREREX.BusinessLayer.Contracts.LogicalObjects.Nbl.INblCamera camera, IMonitorContainer monitor, DateTime startingPoint, DateTime stopTime, uint maxObjects, IArchiveDataSource archive, IVmdaSource vmdaSource, TrackId[] trackIds)
        {
            this._camera = camera;
            this._monitor = monitor;
            this._startingPoint = startingPoint;
            this._stopTime = stopTime;
            this._maxObjects = maxObjects;
            this.Archive = archive.ArgumentNotNull("archive");
            this._vmdaSource = (vmdaSource as VmdaSourceImpl).ArgumentNotNull("vmdaSource");
            this._trackIds = trackIds;
            Init();
            InitGroup();
        }

        public IVideoComponent Camera
        {
            get
            {
                return _camera;
            }
        }

        public garvito.ngp.BusinessLayer.Archive.IArchiveDataSource Archive
        {
            get;
            private set;
        }

        public IVmdaSource VmdaSource
        {
            get
            {
                return _vmdaSource;
            }
        }

        public int VideoPort
        {
            get
            {
                lock (_lockThis)
                {
                    return this._portVideo;
                }
            }
        }

        public int VmdaPort
        {
            get
            {
                lock (_lockThis)
                {
                    return this._portVmda;
                }
            }
        }

        public void Resume()
        {
            // Errors in the group call go to WrapToMonitorError and are rethrown as MonitorError.
            // Pause differs only by passing 0 instead of 1 as the first speed argument.
            _group.ExecuteMethod(g =>
            {
                g.SetPlaybackSpeed(1, 1);
            }, WrapToMonitorError);
        }

        public void Pause()
        {
            _group.ExecuteMethod(g =>
            {
                g.SetPlaybackSpeed(0, 1);
            }, WrapToMonitorError);
        }

        public void AdvanceFrame()
        {
            _group.ExecuteMethod(g =>
            {
                g.Advance();
            }, WrapToMonitorError);
        }

        public void SetRenderingParams(int width, int height, int texture)
        {
            lock (_lockThis)
            {
                // Adding group can be slow process - so do not recreate even if not nessesary
                if (_compressed != null)
                {
                    // Both port parameter sets are pushed on every call, so a new width, height or
                    // texture takes effect without reconnecting. The VMDA parameters embed the
                    // current video port.
                    _group.ExecuteMethod(g =>
                    {
                        _monitor.Controller.SetPortParams(this._portVideo, MakeCompositeParams(width, height, texture), ENetworkTransport.TRANSPORT_DEFAULT);
                        _monitor.Controller.SetPortParams(this._portVmda, MakeVmdaParams(), ENetworkTransport.TRANSPORT_DEFAULT);

                        if (!_addedToMonitor)
                        {
                            // Both ports are connected to the same compressor endpoint, which is
                            // passed as its stringified CORBA object reference with an empty
                            // access point.
                            g.AddByObjref(new[]
                            {
                            new ConnectByObjref
                            {
                                portIndex = _portVideo,
                                sourceEndpoint = new EndpointRef
                                {
                                    accessPoint = string.Empty,
                                    instanceId = omg.org.CORBA.OrbServices.GetSingleton().object_to_string(_compressed)
                                }
                            },
                            new ConnectByObjref
                            {
                                portIndex = _portVmda,
                                sourceEndpoint = new EndpointRef
                                {
                                    accessPoint = string.Empty,
                                    instanceId = omg.org.CORBA.OrbServices.GetSingleton().object_to_string(_compressed)
                                }
                            }
                        });
                            _addedToMonitor = true;
                        }
                    }, WrapToMonitorError);
                }
                else
                    Log.Error("TimeCompressorController.SetRenderingParams: can't set rendering params because the _compressed is null");
            }
        }

        public void SetRenderingParams(int width, int height, int texture, int videoPort, int vmdaPort)
        {
            lock (_lockThis)
            {
                // Checked before anything is stored, so a rejected call leaves the previous ports
                // in place.
                if (videoPort == vmdaPort)
                    throw new ArgumentException("The video port must differ from the VMDA port.");

                this._portVideo = videoPort;
                this._portVmda = vmdaPort;

                // Calls the three-argument overload while still holding _lockThis. C# locks are
                // re-entrant, so the nested lock on the same object does not block.
                this.SetRenderingParams(width, height, texture);
            }
        }

        private void Init()
        {
            try
            {
                TryInit();
            }
            catch (TimeCompressorError error)
            {
                // A TimeCompressorError from TryInit is passed on unchanged. Any other exception
                // is wrapped below with its message and kept as the inner exception.
                throw error;
            }
            catch (Exception error)
            {
                throw new TimeCompressorError(error.Message, error);
            }
        }

        private void TryInit()
        {
            // If the bound channel is not a GrabberChannelImpl, _storageAccessPoint keeps its
            // empty default and the composite parameters carry an empty access point.
            var grabber = _camera.GetBoundToArchiveVideoChannel(this.Archive.GetAllChannels()) as GrabberChannelImpl;
            if (grabber != null)
            {
                grabber.TryGetStorageSourceQualified(this.Archive, out _storageAccessPoint);
            }
            
            string vmdaStorage;
            if (_vmdaSource.TryGetStorageSourceQualified(this.Archive, out vmdaStorage))
            {
                // Without track ids the compressor gets null tracks. Otherwise each id becomes a
                // TrackData whose range bounds are written as POSIX time strings.
                var tracks = (_trackIds == null) ? null : _trackIds.Select(track => new TrackData
                {
                    Id = track.Id,
                    IntervalStart = track.Range.Begin.ToPosixString(),
                    IntervalEnd = track.Range.End.ToPosixString()
                }).ToArray();

                _compressed = _monitor.CompressByAccessPoint(vmdaStorage, _storageAccessPoint, _maxObjects, _startingPoint, _stopTime, tracks);
            }
        }

        private PortParams.Params MakeCompositeParams(int width, int height, int texture)
        {
            PortParams.Params ret = new PortParams.Params();
            ret.SetComposite(new PortParams.CompositeVideoRenderToTexture
            {
                videoStorageSourceAccessPoint = _storageAccessPoint,
                videoStorageSourceIOR = string.Empty,
                vrt = new PortParams.VideoRenderToTexture(width, height, texture)
            });
            return ret;
        }

        private PortParams.Params MakeVmdaParams()
        {
            PortParams.Params ret = new PortParams.Params();
            // App data tagged with a four-character code and carrying the video port number, which
            // ties the VMDA port to the video port. It reads _portVideo, so it must be built after
            // the ports are set.
            ret.SetAppData(new PortParams.AppData(Utils.MakeFourcc('T', 'C', 'O', 'M'), _portVideo));
            return ret;
        }

        private void WrapToMonitorError(Exception innerError)
        {
            throw new MonitorError(innerError);
        }

        private void Disconnect()
        {
            lock (_lockThis)
            {
                // Each port is paired with an empty endpoint reference and submitted through the
                // Disconnected controller. Any exception is swallowed so that Dispose can still go
                // on to destroy the group.
                ConnectByObjref[] connections = new ConnectByObjref[2];
                connections[0].sourceEndpoint = new EndpointRef(string.Empty, string.Empty);
                connections[0].portIndex = _portVideo;
                connections[1].sourceEndpoint = new EndpointRef(string.Empty, string.Empty);
                connections[1].portIndex = _portVmda;
                try
                {
                    _monitor.Controller.Disconnected.AddByObjref(connections);
                }
                catch { }
            }
        }

        private void InitGroup()
        {
            // The factory lambda that creates the archive group is handed to Robust; it is not
            // called here.
            _group = new Robust<garvito.ru.MMSS.MonitorR.ArchiveGroup>(() => _monitor.Controller.CreateArchiveGroup(false));
        }

        private void DestroyGroup()
        {
            // Unlike the playback calls, no error handler is passed here, so failures are not
            // turned into MonitorError.
            _group.ExecuteMethod(g =>
            {
                g.Destroy();
            });
        }

        public void Dispose()
        {
            // Repeated calls return early through _disposed. The steps run in order: ports, then
            // group, then compressor, and _disposed is set only after all of them complete.
            lock (this._lockThis)
            {
                if (this._disposed == true)
                    return;

                this.Disconnect();
                this.DestroyGroup();

                if (this._compressed != null)
                {
                    this._monitor.ReleaseTimeCompressor(this._compressed);
                }

                this._disposed = true;
            }
        }
    }
}
