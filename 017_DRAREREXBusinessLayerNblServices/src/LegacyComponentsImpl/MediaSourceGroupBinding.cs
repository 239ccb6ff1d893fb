/*
 * Links one monitor viewport to a media source, either live by address or through selected
 * archives, and owns the port parameters that are sent to the monitor controller for that
 * viewport. The constructor fills the fields and then registers with its MediaSourceGroup. The
 * group's list handler may connect it at once through DoConnectLive and TryCustomConnect. Port
 * parameters are stored whenever they are set but are sent only while connected, so SetPortParams,
 * SelectArchives and a successful connect each call applyPortParams. _lockObject guards connection
 * state and disposal. Dispose disconnects, marks the binding disposed and then leaves the group.
 */
using garvito.ngp.BusinessLayer;
using garvito.ngp.BusinessLayer.Archive;
using garvito.ngp.Common;
using garvito.ngp.Common.Logging;
using garvito.ru.MMSS.MonitorR;
using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Contracts.MediaSource;

namespace DRAREREX.BusinessLayer.NblServices.LegacyComponentsImpl
{
    class MediaSourceGroupBinding : ISourceToMonitorBinding
    {
        #region Constructors

        public MediaSourceGroupBinding(MediaSourceGroup sourceGroup, int viewport, string liveAddress,
            IMediaArchive archiveProvider, BindingSettings settings)
        {
            SourceGroup = sourceGroup;
            ViewPort = viewport;
            LiveAddress = liveAddress;
            _portParams = new PortParams.Params();
            // Starts as an empty union, which applyPortParams never sends.
            _portParams.SetEmpty(true);

            Archives = settings.Archives;
            _transport = settings.Transport;
            _preroll = settings.Preroll;

            if (settings.PortParams != null)
            {
                // The binding is not connected yet, so this only records the source type and the
                // values.
                SetPortParams(settings.PortParams);
            }

            ArchiveProvider = archiveProvider;

            // This is the last step, because registering can trigger an immediate live connect
            // that reads the fields set above.
            SourceGroup.AddSourceBinding(this);
        }

        #endregion Constructors
        public event EventHandler ArchiveChanged;
        public int ViewPort { get; }
        internal bool IsConnected { get; private set; }
        internal IEnumerable<IArchiveDataSource> Archives { get; private set; }
        internal string LiveAddress { get; private set; }
        public MediaSourceGroup SourceGroup { get; }
        public IMediaArchive ArchiveProvider { get; }


        private readonly NetworkTransportType _transport;
        private bool _preroll;

        private PortParams.Params _portParams;
        private readonly object _lockObject = new object();

        public void SetPortParams(object portParams)
        {
            lock (_lockObject)
            {
                CheckDisposed();

                // The first type seen is fixed for the binding's lifetime, and a different type
                // throws. An unsupported type is still recorded before the warning below.
                checkSourceType(portParams.GetType());

                Action<MediaSourceGroupBinding, object> setParam;
                // The lookup uses the exact runtime type, so a subclass of a listed type has no
                // setter.
                if (_paramsSetters.TryGetValue(_sourceType, out setParam))
                {
                    setParam(this, portParams);
                    applyPortParams();
                }
                else
                {
                    Log.Warn("Setter port params for source type <{0}> not implemented", _sourceType.Name);
                }
            }
        }

        public virtual void SelectArchive(IArchiveDataSource archive)
        {
            List<IArchiveDataSource> list = new List<IArchiveDataSource>();
            list.Add(archive);
            SelectArchives(list);

        }

        public virtual void SelectArchives(IEnumerable<IArchiveDataSource> archives)
        {
            lock (_lockObject)
            {
                CheckDisposed();

                // Changes only when the counts differ or a new name is missing from the current
                // set; null counts as empty. E.g. with current {A,B}, the set {B,A} keeps them,
                // while {A,C} replaces them and raises ArchiveChanged.
                bool notify = (Archives?.Count() ?? 0) != archives.Count() || archives.Any(arch => Archives == null || !Archives.Any(a => a.Name == arch.Name));
                if (notify)
                {
                    Archives = archives;
                    // Raised while the binding lock is held.
                    ArchiveChanged.Call(this);
                    applyPortParams();
                }
            }
        }

        public void Dispose()
        {
            lock (this._lockObject)
            {
                if (_isDisposed)
                {
                    return;
                }

                // Must run before the flag is set, since Disconnect throws once the binding is
                // disposed.
                Disconnect();
                _isDisposed = true;
            }

            // Runs outside the lock. The group's list handler then disconnects, rebuilds and
            // reconnects the remaining live bindings.
            SourceGroup.RemoveSourceBinding(this);
        }

        public void TryCustomConnect(Action action)
        {
            lock (this._lockObject)
            {
                var connected = IsConnected;
                // Only a live, not yet connected binding runs the action, and the action runs
                // under the binding lock.
                if (!_isDisposed && !connected)
                {
                    try
                    {
                        action();
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex);
                        // A failing action is logged and leaves IsConnected false.
                        return;
                    }

                    IsConnected = true;
                    applyPortParams();
                }
            }
        }

        public void Disconnect()
        {
            lock (_lockObject)
            {
                CheckDisposed();

                if (IsConnected)
                {
                    try
                    {
                        ConnectByObjref[] disconnectArgs = new ConnectByObjref[]
                        {
                            new ConnectByObjref()
                            {
                                portIndex = ViewPort,
                                sourceEndpoint = new EndpointRef(string.Empty, string.Empty),
                            }
                        };
                        // Disconnects by adding this viewport with an empty endpoint to the
                        // controller's Disconnected group.
                        MonitorContainer.Controller.Disconnected.AddByObjref(disconnectArgs);
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex);
                    }

                    // Cleared even if the call above failed.
                    IsConnected = false;
                }
            }
        }

        /// <summary>
        /// Clears the flag only, without taking the lock and without any call to the controller.
        /// </summary>
        internal void SetDisconnected()
        {
            IsConnected = false;
        }

        public void DoConnectLive(garvito.ru.MMSS.MonitorR.JitterGroup jitterGroup)
        {
            TryCustomConnect(() =>
            {
                if (!string.IsNullOrEmpty(LiveAddress))
                {
                    var connectArgs = new ConnectByNsref[]
                    {
                        new ConnectByNsref()
                        {
                            portIndex = ViewPort,
                            sourceEndpoint = LiveAddress,
                        }
                    };

                    // Sources go into the jitter group when one exists, otherwise into the
                    // controller's live group, with the preroll flag either way.
                    if (jitterGroup != null)
                    {
                        jitterGroup.AddByNsref(connectArgs, _preroll);
                    }
                    else
                    {
                        MonitorContainer.Controller.Live.AddByNsref(connectArgs, _preroll);
                    }
                }
            });
        }

        internal garvito.ngp.mmss.Monitor.IMonitorContainer MonitorContainer => SourceGroup.MonitorContainer;

        #region IDisposable Members and supporting methods

        private bool _isDisposed = false;

        protected bool IsDisposed
        {
            // The lock is re-entrant, so this also works from methods that already hold it.
            get { lock (this._lockObject) return _isDisposed; }
        }

        protected void CheckDisposed()
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException("Access to disposed object <{0}>", GetType().Name);
            }
        }

        #endregion IDisposable Members and supporting methods

        private void applyPortParams()
        {
            // Sends only when connected, when a controller exists and when some parameters were
            // set. The transport is mapped with NetworkTransportMapping.ToCorba.
            if (IsConnected && MonitorContainer != null && MonitorContainer.Controller != null &&
                _portParams.Discriminator != PortParams.EType.empty)
            {
                try
                {
                    Log.Trace(string.Format("[MediaSourceGroupBinding]: SetPortParams for ngpViewport=#{0}", ViewPort));
                    MonitorContainer.Controller.SetPortParams(ViewPort, _portParams, NetworkTransportMapping.ToCorba(_transport));
                }
                catch (Exception ex)
                {
                    // Errors are logged and not rethrown, so the calling methods finish normally.
                    Log.Error(ex);
                }
            }
        }

        #region СheckSourceType

        /// <summary>
        /// Runtime type of the first port params passed to SetPortParams; null until then.
        /// </summary>
        private Type _sourceType;

        private void checkSourceType(Type sourceType)
        {
            if (_sourceType != null
                && _sourceType != sourceType)
            {
                throw new Exception("Wrong source type");
            }

            _sourceType = sourceType;
        }

        /// <summary>
        /// Maps each supported port params type to a setter that stores the value in _portParams
        /// through the matching Set method.
        /// </summary>
        private static readonly Dictionary<Type, Action<MediaSourceGroupBinding, object>> _paramsSetters = new Dictionary<Type, Action<MediaSourceGroupBinding, object>>()
    {
        {
            typeof (PortParams.VideoRenderToTexture),
            (b, p) => b._portParams.SetTexture((PortParams.VideoRenderToTexture)p)
        },
        {
            typeof (PortParams.Audio),
            (b, p) => b._portParams.SetAudio((PortParams.Audio)p)
        },
        {
            typeof (PortParams.AppData),
            (b, p) => b._portParams.SetAppData((PortParams.AppData) p)
        },
        {
            typeof (PortParams.TextData),
            (b, p) => b._portParams.SetTextData((PortParams.TextData) p)
        }
    };

        #endregion СheckSourceType
    }
}
