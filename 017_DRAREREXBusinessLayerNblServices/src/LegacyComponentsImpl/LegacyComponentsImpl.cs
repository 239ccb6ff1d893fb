/*
 * Implements several business-layer interfaces with fixed answers or NotSupportedException: a web
 * server with no licensed features, a license client that allows every launch, and a user session
 * and security provider that grant every access check and accept any credentials. RootHolder
 * reference-counts process-wide CORBA state. The first instance builds the reactor, the
 * naming-service container and the root, and the last disposal tears them down. A one-shot timer
 * that re-arms itself rolls over the log file when it grows too large. Detector2EventImpl turns a
 * detector event description into a named notification with a phase type.
 * MMExportAssistantController drives a remote export assistant through a Robust wrapper, checks
 * the remote state before each start, stop or result call, and turns remote failures into
 * ExportError.
 */
using Drarerex.Ngp.BusinessLayer.Configuration;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Logging;
using log4net.Appender;
using garvito.ngp.BusinessLayer;
using garvito.ngp.Common;
using garvito.ru.MMSS.ExportService;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.MonitorContainer;
using Norvivio.Bl.License;

namespace DRAREREX.BusinessLayer.NblServices.LegacyComponentsImpl
{
    /// <summary>
    /// LicensedFeatures returns an empty sequence, and every other member throws
    /// NotSupportedException, so callers may only read LicensedFeatures.
    /// </summary>
    class WebServerDummy : IWebServer
    {
        public IEnumerable<IRestriction> LicensedFeatures
        {
            get
            {
                return Enumerable.Empty<IRestriction>();
            }
        }

        public IHost Host
        {
            get { throw new NotSupportedException();}
        }

        public string DisplayName
        {
            get { throw new NotSupportedException();}
        }

        public string DisplayId
        {
            get { throw new NotSupportedException();}
        }

        public string Name
        {
            get { throw new NotSupportedException();}
        }

        public bool Enabled
        {
            get { throw new NotSupportedException();}
        }

        public bool IsActivated
        {
            get { throw new NotSupportedException(); }
        }

        public event EventHandler ConfigurationChanged;
        public event EventHandler DisplayNameChanged;
        public event EventHandler IsActivatedChanged;

        public ISettings GetSettings()
        {
            throw new NotSupportedException();
        }
    }


    /// <summary>
    /// Reports that nothing is expiring and that neither supervisor nor global mode is on; the
    /// status, lead node name and key distribution members throw NotSupportedException.
    /// </summary>
    class LicenseServiceClientDummy : ILicenseServiceClient
    {
        public LicenseServiceStatus LicenseServiceStatus
        {
            get { throw new NotSupportedException(); }
        }

        public bool IsLicenseExpiring 
        {
            get
            {
                return false;
            }
        }

        public bool IsSupervisorMode
        {
            get
            {
                return false;
            }
        }

        public bool IsGlobalMode
        {
            get
            {
                return false;
            }
        }

        public string LeadLicenseServiceNodeName 
        { 
            get
            {
                throw new NotSupportedException();
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        public string LicenseServiceSettingsName { get; }

        public bool DistributeLicenseKey(string data)
        {
            throw new NotSupportedException();
        }

        public bool DropLicenseKey()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Returns true for any service name and any quantity, including zero, so this client
        /// refuses no launch.
        /// </summary>
        public bool IsPossibleToLaunch(string serviceName, ushort quantity)
        {
            return true;
        }

        public event EventHandler<LicenseServiceStatusArgs> LicenseServiceStatusChanged;
        public event EventHandler LicenseExpiredSoon;
        public event EventHandler LeadLicenseServiceNodeNameChanged;
        public event EventHandler<LicenseServerRemoteStatusArgs> LicenseServerRemoteStatusChanged;
        public event EventHandler<LicenseServerRemoteLeasesDeclinedArgs> LicenseServerRemoteLeasesDeclinedEvent;
    }

    /// <summary>
    /// Session with no identity: login and user id are empty, each read of Role returns a new
    /// default RoleInfo, and the remaining password time is the maximum long value. Every access
    /// check is granted except macro access, which throws NotSupportedException.
    /// </summary>
    class UserSession : IUserSession
    {
        public AuthAccessCode CheckMacroAccess(Guid operationId, Guid macroId)
        {
            throw new NotSupportedException();
        }

        public string Login
        {
            get { return string.Empty; }
        }

        public Guid UserId
        {
            get { return Guid.Empty; }
        }

        public RoleInfo Role
        {
            get { return new RoleInfo(); }
        }

        public bool IsUnrestricted
        {
            get { return true; }
        }

        public AdditionalAuthFlags Flags
        {
            get { return AdditionalAuthFlags.None; }
        }

        public long PasswordTimeLeft
        {
            get { return long.MaxValue; }
        }


        /// <summary>
        /// Both events discard handlers on add and remove, so subscribers are never notified and
        /// removing a handler that was never added does nothing.
        /// </summary>
        public event PermissionsChangedEventHandler PermissionsChanged
        {
            add { }
            remove { }
        }

        public event TimezoneDeniedEventHandler TimezoneDenied
        {
            add { }
            remove { }
        }

        public AuthAccessCode CheckAccess(string objectName, Guid operationId)
        {
            return AuthAccessCode.Granted;
        }

        public AuthAccessCode CheckGlobalAccess(Guid operationId)
        {
            return AuthAccessCode.Granted;
        }

        /// <summary>
        /// Echoes each requested object name and operation id back with Granted, keeping order and
        /// duplicates. An empty request gives an empty array, and a null request makes Select throw
        /// ArgumentNullException.
        /// </summary>
        public Tuple<string, Guid, AuthAccessCode>[] CheckManyAccess(KeyValuePair<string, Guid>[] request)
        {
            return request.Select(r => new Tuple<string, Guid, AuthAccessCode>(r.Key, r.Value, AuthAccessCode.Granted)).ToArray();
        }

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// Authenticate returns a new UserSession for any login and password, and CheckPassword reports
    /// NoError. Loads return empty defaults, and most setters and updates do nothing. The timezone
    /// check, SetPasswordsEx and the array overload of UpdateGlobalPermissions throw
    /// NotSupportedException.
    /// </summary>
    class SecurityInfoProvider : ISecurityInfoProvider
    {
        public void UpdateGlobalPermissions(GlobalRolePermissions[] rolePermissions)
        {
            throw new NotSupportedException();
        }

        public IUserSession Authenticate(string login, string password)
        {
            return new UserSession();
        }

        public SetPasswordError CheckPassword(User2PwdData users2pass)
        {
            return SetPasswordError.NoError;
        }

        public bool IsInTimezone(Guid tzId)
        {
            throw new NotSupportedException();
        }

        public SecurityConfig LoadConfiguration()
        {
            return new SecurityConfig();
        }

        /// <summary>
        /// Returns a new empty array rather than null, so callers can enumerate it directly.
        /// </summary>
        public GlobalRolePermissions[] LoadGlobalPermissions()
        {
            return new GlobalRolePermissions[0];
        }

        public void SetPasswords(KeyValuePair<Guid, string>[] users2pass)
        {            
        }

        public Dictionary<Guid, SetPasswordError> SetPasswordsEx(User2PwdData[] users2pass)
        {
            throw new NotSupportedException();
        }

        public void UpdateConfig(SecurityConfigPacket scp)
        {            
        }

        public void UpdateGlobalPermissions(Guid RoleId, Guid[] OperationsId, string[] Restricitons)
        {
        }

        public void VerifyCurrentUserPassword(string login, string password)
        {
        }
    }

    /// <summary>
    /// Every field except _isDisposed is static, so all holders share one CorbaRoot, and the lock
    /// keeps construction and disposal on different threads from interleaving.
    /// </summary>
    class RootHolder : IDisposable
    {
        /// <summary>
        /// The same endpoint string is passed both to initialize and to deinitialize the
        /// naming-service container.
        /// </summary>
        private static readonly string NAMING_SERVICE_ENDPOINT = String.Format("iiop://1.2@:0");
        /// <summary>
        /// Delay before each log-size check. The timer is one-shot and is rescheduled after every
        /// tick, so checks run about every 30 seconds and never overlap.
        /// </summary>
        private static readonly TimeSpan LOG_TIMER_PERIOD = TimeSpan.FromSeconds(30);

        private static IDisposable _corbaReactor;
        private static IContainer _namingServiceContainer;
        private static CorbaRoot _corbaRoot;
        /// <summary>
        /// Number of live, undisposed holders. Shared setup runs when it rises from 0 to 1, and
        /// teardown runs when it falls back to 0.
        /// </summary>
        private static int _counter;

        private static Timer _logTimer;
        private static UserHomeRollingFileAppender _logger;
        private static string _logFilePath;

        private static object _lock = new object();

        /// <summary>
        /// Kept per instance, so disposing the same holder twice decrements the shared counter only
        /// once.
        /// </summary>
        private bool _isDisposed;

        public RootHolder(LogLevel logLevel, string logFilePath)
        {
            lock (_lock)
            {
                // Only the first holder creates the shared objects; later holders ignore their
                // logLevel and logFilePath and reuse what the first one built.
                if (_counter == 0)
                {
                    _corbaReactor = new CorbaReactor();
                    _namingServiceContainer = CorbaUtils.InitializeNamingServiceContainer(NAMING_SERVICE_ENDPOINT);
                    _corbaRoot = new CorbaRoot(logFilePath, logLevel.ToString());
                    // If the logger is not a Log4NetLogger or has no UserHomeRollingFileAppender,
                    // the result is null and no size-check timer is started.
                    _logger = Log.Logger.As<Log4NetLogger>()?.Appenders.OfType<UserHomeRollingFileAppender>().FirstOrDefault();
                    if (_logger != null)
                    {
                        _logFilePath = logFilePath;
                        _logTimer = new Timer(onLogTimer, null, LOG_TIMER_PERIOD, Timeout.InfiniteTimeSpan);
                    }
                }

                _counter++;
            }
        }

        public void Dispose()
        {
            lock (_lock)
            {
                // A second Dispose of this holder returns without touching the counter, so other
                // holders keep the shared state alive.
                if (_isDisposed)
                {
                    return;
                }

                _counter--;
                _isDisposed = true;
                // Teardown runs only for the last holder, in this order: the log timer, the
                // naming-service container, the CORBA root, then the reactor.
                if (_counter == 0)
                {
                    _logTimer?.Dispose();
                    _logger = null;
                    CorbaUtils.DeinitializeNamingServiceContainer(NAMING_SERVICE_ENDPOINT);
                    _namingServiceContainer = null;

                    Log.Debug("disposing corba root container");
                    _corbaRoot.Dispose();
                    _corbaRoot = null;

                    Log.Debug("diposing corba reactor");
                    _corbaReactor.Dispose();
                    _corbaReactor = null;
                }
            }
        }

        public CorbaRoot GetRoot()
        {
            // Throws ObjectDisposedException once this holder is disposed, even while other
            // holders still keep the shared root alive.
            if (_isDisposed)
            {
                throw new ObjectDisposedException("RootHolder");
            }

            return _corbaRoot;
        }

        /// <summary>
        /// Compares the log file's length with the appender's MaxFileSize and, when the file is
        /// larger, has the appender roll it over. FileInfo.Length throws if the file is missing,
        /// and the timer callback absorbs that.
        /// </summary>
        private static void checkLogs()
        {
            var info = new global::System.IO.FileInfo(_logFilePath);
            if (info.Length > ((RollingFileAppender)_logger).MaxFileSize)
            {
                _logger.RollOverRenameExternalFile(_logFilePath);
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread. A failed size check is swallowed so the timer is still
        /// re-armed. Once teardown has disposed the timer, re-arming throws
        /// ObjectDisposedException, which is swallowed and ends the cycle.
        /// </summary>
        private static void onLogTimer(object state)
        {
            try
            {
                checkLogs();
            }
            catch (Exception)
            {
            }
            try
            {
                _logTimer.Change(LOG_TIMER_PERIOD, Timeout.InfiniteTimeSpan);
            }
            catch(ObjectDisposedException)
            {                
            }
        }
    }

    class Detector2EventImpl : IDetector2Event
    {
        private IRootContainer _root;
        private Norvivio.Bl.Domain.DetectorEventInfo _evInfo;

        /// <summary>
        /// True for both OccasionalEvent and StartStopEvent, so start/stop events count as
        /// occasional here even though the constructor gives them a durable phase.
        /// </summary>
        public static bool IsOccasionalEvent(Norvivio.Bl.Domain.DetectorEventInfo.Types.EventType eventType)
        {
            return eventType == Norvivio.Bl.Domain.DetectorEventInfo.Types.EventType.OccasionalEvent
                || eventType == Norvivio.Bl.Domain.DetectorEventInfo.Types.EventType.StartStopEvent;
        }

        /// <summary>
        /// Name comes from the description's Id and LocalizedName from its Name; the supplier name
        /// is passed in separately.
        /// </summary>
        public Detector2EventImpl(Norvivio.Bl.Domain.DetectorEventInfo evInfo, string eventSupplierName, IRootContainer root)
        {
            _root = root;
            _evInfo = evInfo;
            Name = _evInfo.Id;
            EventSupplierName = eventSupplierName;
            // Only StartStopEvent becomes DurableEvent; every other event type, OccasionalEvent
            // included, becomes SimpleEvent.
            PhaseType = _evInfo.EventType == Norvivio.Bl.Domain.DetectorEventInfo.Types.EventType.StartStopEvent
                ? NotificationPhaseType.DurableEvent
                : NotificationPhaseType.SimpleEvent;
            LocalizedName = _evInfo.Name;
        }

        public string Name { get; private set; }
        public string EventSupplierName { get; private set; }
        public NotificationPhaseType PhaseType { get; private set; }
        public string LocalizedName { get; private set; }

        public IMacro GetAutomaticRules()
        {
            throw new NotSupportedException();
        }

        public void SetAutomaticRules(IMacro macro)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Each public member first reads State, which is itself a remote call through
    /// Robust.ExecuteMethod, so a call such as Stop makes two remote calls. The failure callbacks
    /// turn remote errors into ExportError with the same message.
    /// </summary>
    class MMExportAssistantController : IExportController
    {
        private Robust<MMExportAssistant> _assistant;
        private ExportDescriptor _description;

        public MMExportAssistantController(Robust<MMExportAssistant> assistant, MMExportAgentTask description)
        {
            _assistant = assistant;
            // The task is converted once, here, so a task without cameras fails construction with
            // ArgumentException instead of failing later in Start.
            _description = convert(description);
        }

        public EExportControllerState State
        {
            get
            {
                // Stays EsNotStarted if ExecuteMethod returns without running the success
                // callback.
                EExportControllerState result = EExportControllerState.EsNotStarted;
                _assistant.ExecuteMethod(exportAssistant => { result = convert(exportAssistant.State()); }, e =>
                {
                    throw new ExportError(e.Message);
                });

                return result;
            }
        }

        public string LastError
        {
            get { throw new NotSupportedException(); }
        }

        public DateTime LastFrame
        {
            get
            {
                if (State == EExportControllerState.EsNotStarted)
                {
                    throw new NotStarted();
                }

                DateTime result = DateTime.MinValue;
                _assistant.ExecuteMethod(assistant =>
                    {
                        // DateTime.Parse reads the remote timestamp with the current culture's
                        // rules.
                        result = DateTime.Parse(assistant.LastFrameTimestamp);
                    }, e =>
                    {
                        throw new ExportError(e.Message);
                    }
                );
                return result;
            }
        }

        public void Start()
        {
            // Only a running export blocks Start; a completed export can be started again with the
            // same descriptor built in the constructor.
            if (State == EExportControllerState.EsRunning)
            {
                throw new AlreadyStarted();
            }

            _assistant.ExecuteMethod(assistant => assistant.StartExport(_description), e =>
            {
                throw new ExportError(e.Message);
            });
        }

        public void Stop()
        {
            // Stop is allowed only while running; a completed or never-started export throws
            // NotStarted.
            if (State != EExportControllerState.EsRunning)
            {
                throw new NotStarted();
            }

            _assistant.ExecuteMethod(assistant => assistant.BreakExport(), e =>
            {
                throw new ExportError(e.Message);
            });
        }

        public IList<MMYieldFile> GetResult(int startIndex, bool completeOnly)
        {
            // Read once, so both checks see the same state and only one remote state query is
            // made.
            var state = State;
            if (state == EExportControllerState.EsNotStarted)
            {
                throw new NotStarted();
            }
            if (state == EExportControllerState.EsRunning)
            {
                throw new NotCompleted();
            }

            List<MMYieldFile> result = null;
            _assistant.ExecuteMethod(
                assistant => { result = ExtractYieldFiles(assistant.GetResult()); },
                e =>
                {
                    throw new ExportError(e.Message);
                });
            return result;
        }

        /// <summary>
        /// Frees the remote assistant once. Setting the field to null makes later Dispose calls do
        /// nothing, and a failed Free is logged instead of thrown.
        /// </summary>
        public void Dispose()
        {
            if (_assistant != null)
            {
                _assistant.ExecuteMethod(assistant => { assistant.Free(); }, e =>
                {
                    garvito.ngp.Common.Logging.Log.Error(e, "Can't free export assistant");
                });
                _assistant = null;
            }
        }

        /// <summary>
        /// Builds the descriptor from the agent task: the client's user name, the camera contexts,
        /// the common session settings taken from Tunes, and an empty YieldFiles array.
        /// </summary>
        private static ExportDescriptor convert(MMExportAgentTask description)
        {
            if (description.Contexts.Count == 0)
            {
                throw new ArgumentException("No camera to export");
            }

            var result = new ExportDescriptor
            {
                YieldFiles = new YieldFile[0]
            };

            result.Client.SetUserName(description.User);
            result.Contexts = ExportSettingsHelper.MakeContexts(description.Contexts);
            result.SessionSetting = ExportSettingsHelper.ExtractCommonSettings(description.Tunes);

            // ExportToFile sets the flags to 1 and ExportToFileAndCloud sets them to 7; any other
            // target gets the default value 3.
            switch (description.ExportTarget)
            {
                case MMExportAgentTask.EExportTarget.ExportToFile:
                    result.ExportFlags = 1;
                    break;
                case MMExportAgentTask.EExportTarget.ExportToFileAndCloud:
                    result.ExportFlags = 7;
                    break;
                default:
                    result.ExportFlags = 3;
                    break;
            }

            return result;
        }

        /// <summary>
        /// Copies each yield file and adds the local path and the cloud id to Names only when they
        /// are non-empty, so Names holds zero, one or two entries.
        /// </summary>
        private List<MMYieldFile> ExtractYieldFiles(ExportDescriptor result)
        {
            var files = new List<MMYieldFile>();
            foreach (var element in result.YieldFiles)
            {
                var yieldFile = new MMYieldFile();
                yieldFile.Names = new Dictionary<MMYieldFile.ENameKind, string>();
                if (!string.IsNullOrEmpty(element.LocalPath))
                {
                    yieldFile.Names.Add(MMYieldFile.ENameKind.NkLocalPath, element.LocalPath);
                }

                if (!string.IsNullOrEmpty(element.CloudId))
                {
                    yieldFile.Names.Add(MMYieldFile.ENameKind.NkCloudId, element.CloudId);
                }

                // A timestamp must match yyyyMMdd'T'HHmmss.ffffff exactly in the invariant
                // culture; a null, empty or differently formatted value becomes DateTime.MinValue
                // instead of failing the whole result.
                if (!DateTime.TryParseExact(element.MaxTimestamp, "yyyyMMdd'T'HHmmss.ffffff",
                    global::System.Globalization.CultureInfo.InvariantCulture, global::System.Globalization.DateTimeStyles.None,
                    out yieldFile.MaxTimestamp))
                {
                    yieldFile.MaxTimestamp = DateTime.MinValue;
                }
                if (!DateTime.TryParseExact(element.MinTimestamp, "yyyyMMdd'T'HHmmss.ffffff",
                    global::System.Globalization.CultureInfo.InvariantCulture, global::System.Globalization.DateTimeStyles.None,
                    out yieldFile.MinTimestamp))
                {
                    yieldFile.MinTimestamp = DateTime.MinValue;
                }
                yieldFile.MimeType = element.MimeType;

                files.Add(yieldFile);
            }

            return files;
        }

        /// <summary>
        /// EsException is reported as EsCompleted, so after a failed export GetResult proceeds
        /// instead of treating it as running; any other unlisted value counts as EsNotStarted.
        /// </summary>
        private static EExportControllerState convert(MMExportAssistant_package.EAssistantState value)
        {
            switch (value)
            {
                case MMExportAssistant_package.EAssistantState.EsRunning:
                    return EExportControllerState.EsRunning;
                case MMExportAssistant_package.EAssistantState.EsCompleted:
                    return EExportControllerState.EsCompleted;
                case MMExportAssistant_package.EAssistantState.EsException:
                    return EExportControllerState.EsCompleted;
                default:
                    return EExportControllerState.EsNotStarted;
            }
        }
    }
}
