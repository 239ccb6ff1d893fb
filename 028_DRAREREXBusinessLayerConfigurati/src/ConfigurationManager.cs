/*
 * Reads and writes several groups of client settings: journal and data storage, common PDF export,
 * bookmarks, alert and PTZ timeouts, and UI options. Each property loads its group lazily on first
 * read, by gRPC calls to the domain settings service or the logic service, and falls back to node
 * values kept through the base class or to built-in defaults. Save methods push values back over
 * gRPC and raise OnConfigurationChanged for some groups. When the server answers Unimplemented,
 * the journal methods switch to a path that uses the logic service config and node storage, while
 * the export and bookmark calls only log a warning. The main constructor subscribes to export and
 * bookmark change notifications, which reload the cached group, and registers cleanup of the font
 * memory and export settings for disposal.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;
using System.Globalization;
using System.Linq;
using System.Reactive.Disposables;
using System.Runtime.InteropServices;
using Norvivio.Bl.Logic;
using static Norvivio.Bl.Logic.LogicService;
using Norvivio.Bl.Mmexport;
using Norvivio.Bl.Settings;
using static Norvivio.Bl.Settings.DomainSettingsService;
using Google.Protobuf;
using Google.Protobuf.WellKnownTypes;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configuration.Settings;
using DRAREREX.BusinessLayer.Contracts.DeadlineService;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.BusinessLayer.Configuration.Settings;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.BusinessLayer.Configuration.SerializableObjects;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using Duration = Google.Protobuf.WellKnownTypes.Duration;
using ExportSettings = Norvivio.Bl.Settings.ExportSettings;
using IJournalSettings = DRAREREX.BusinessLayer.Contracts.Configuration.Settings.IJournalSettings;
using IAlertTimeoutSettings = DRAREREX.BusinessLayer.Contracts.Configuration.Settings.IAlertTimeoutSettings;
using IPTZTimeoutSettings = DRAREREX.BusinessLayer.Contracts.Configuration.Settings.IPTZTimeoutSettings;


namespace DRAREREX.BusinessLayer.Configuration
{
    public partial class ConfigurationManager : BaseConfigurationManager, IConfigurationManager
    {
        #region Private fields

        /// <summary>
        /// Node keys for the copies kept through GetNodeValue/SaveNodeValue: the journal fallback,
        /// the alert timeouts and the PTZ timeouts.
        /// </summary>
        private const string SYSTEM_JOURNAL_SETTINGS = "system.journal.settings";
        private const string ALERT_SETTINGS = "alerts.settings";
        private const string PTZ_SETTINGS = "ptz.settings";
        /// <summary>
        /// Guards only the lazy load in AlertTimeoutSettings; the other lazy getters take no lock.
        /// </summary>
        private readonly object _alertTimeoutSettingsLock = new object();

        /// <summary>
        /// Null means not loaded yet; the getter loads on first read and then keeps this instance
        /// until a save replaces it.
        /// </summary>
        private IJournalSettings _journalSettings;

        private IAlertTimeoutSettings _alertTimeoutSettings;
        private IPTZTimeoutSettings _ptzTimeoutSettings;
        /// <summary>
        /// Owned here: disposed before each reload replaces it and again when the manager is
        /// disposed.
        /// </summary>
        private CommonExportSettings _commonExportSettings;
        private IDomainBookmarkSettings _bookmarkSettings;

        private readonly IRootContainer _root;
        /// <summary>
        /// Built from _fontMemoryData, which must stay allocated as long as the collection exists;
        /// both are released together in releaseFontCollection.
        /// </summary>
        private PrivateFontCollection _fontCollection;
        /// <summary>
        /// IntPtr.Zero means no unmanaged font block is currently allocated.
        /// </summary>
        private IntPtr _fontMemoryData = IntPtr.Zero;

        #endregion //Private fields

        #region Constructors

        public ConfigurationManager(ISecurityManager securityManager, ISystemConfigurationStorage configurationStorage, IRootContainer root) : base(configurationStorage, securityManager.CurrentUser)
        {
            // Must be set before SubscribeOnChanges, which reaches the notification service
            // through _root.
            _root = root;
            SubscribeOnChanges();
        }

        /// <summary>
        /// Leaves _root null and registers no subscriptions or disposables.
        /// </summary>
        public ConfigurationManager()
        {
        }

        #endregion

        #region IConfigurationManager members
        /// <summary>
        /// Not cached: each read asks the IConfigurationStorage instance from the service locator
        /// again.
        /// </summary>
        public IUIOptions UIOptions => ServiceLocator.GetInstance<IConfigurationStorage>().GetUIOptions();
        public IJournalSettings JournalSettings
        {
            get
            {
                // tryLoadJournalSettings assigns a value on every path, including defaults when
                // loading fails, so this getter does not return null after the first read.
                if (_journalSettings == null)
                {
                    tryLoadJournalSettings();
                }
                return _journalSettings;
            }
        }

        public ICommonExportSettings CommonExportSettings
        {
            get
            {
                // A default instance is stored before the remote call, so after a failed load the
                // defaults are cached and the server is not asked again until an export change
                // notification arrives.
                if (_commonExportSettings == null)
                {
                    tryLoadCommonExportSettings();
                }
                return _commonExportSettings;
            }
        }

        public IDomainBookmarkSettings BookmarkSettings
        {
            get
            {
                // As with export settings, a default instance is cached even if the remote call
                // fails.
                if (_bookmarkSettings == null)
                {
                    tryLoadBookmarkSettings();
                }
                return _bookmarkSettings;
            }
        }

        /// <summary>
        /// Reverts only the bookmark group, by building a fresh instance from the server; callers
        /// that still hold the previous instance keep their edited copy.
        /// </summary>
        public void CancelChanges()
        {
            tryLoadBookmarkSettings();
        }
        public IAlertTimeoutSettings AlertTimeoutSettings
        {
            get
            {
                // Double-checked locking: the fast path reads the field without the lock, and the
                // check is repeated inside it.
                if (_alertTimeoutSettings != null)
                {
                    return _alertTimeoutSettings;
                }

                lock (_alertTimeoutSettingsLock)
                {
                    if (_alertTimeoutSettings == null)
                    {
                        // First loads the node-stored copy (or defaults) into the field, then
                        // overwrites its values with the logic service config; if that call fails,
                        // the stored values remain.
                        loadAlertTimeoutSettings();
                        tryLoadAlertTimeOutSetting();
                    }
                }
                return _alertTimeoutSettings;
            }
        }

        public IPTZTimeoutSettings PTZTimeoutSettings
        {
            get
            {
                if (_ptzTimeoutSettings == null)
                {
                    // Comes only from node storage, with no lock and no remote call.
                    loadPTZTimeoutSettings();
                }
                return _ptzTimeoutSettings;
            }
        }

        public void SaveUIOptions(IUIOptions uiOptions)
        {
            ServiceLocator.GetInstance<IConfigurationStorage>().SaveUIOptions(uiOptions.ArgumentNotNull(nameof(uiOptions)));
            // Raised only after the storage call returns; an exception from the save skips the
            // notification.
            OnConfigurationChanged(ConfigurationSettingsGroup.UIOptions);
        }

        public void SaveJournalSettings(IJournalSettings journalSettings)
        {
            // saveJournalSettings returns false only when the server reports
            // UpdateDataStorageSettings as Unimplemented, which switches to node storage plus the
            // logic service config. Other errors propagate to the caller.
            if (!saveJournalSettings(journalSettings))
            {
                saveOldJournalSettings(journalSettings);
            }
        }

        public void SaveCommonExportSettings(ICommonExportSettings pdfSettings)
        {
            // Errors are logged and swallowed, so the caller cannot tell whether the save
            // succeeded; the cached _commonExportSettings is not changed here.
            try
            {
                saveCommonExportSettings(pdfSettings);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error occurred while saving common export settings to BL. The changes may be lost.");
            }

        }

        public void SaveBookmarkSettings(IDomainBookmarkSettings settings)
        {
            // Unlike the export save, failures are rethrown after logging; an Unimplemented answer
            // is already absorbed inside saveBookmarkSettings.
            try
            {
                saveBookmarkSettings(settings);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error occurred while saving common bookmark settings to BL. The changes may be lost.");
                throw;
            }
        }
        
        public void SavePTZTimeoutSettings(IPTZTimeoutSettings ptzTimeoutSettings)
        {
            // The cache takes the caller's object before persisting, so after a failed save this
            // manager still reports the new values.
            _ptzTimeoutSettings = ptzTimeoutSettings;
            try
            {
                SaveNodeValue(PTZ_SETTINGS, null, ptzTimeoutSettings);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error occurred while saving timeout settings for ptz to BL. The changes may be lost.");
            }
        }

        public void SaveAlertTimeoutSettings(IAlertTimeoutSettings alertTimeoutSettings)
        {
            // The caller's object becomes the cached instance even if the saves below fail.
            _alertTimeoutSettings = alertTimeoutSettings;
            try
            {
                SaveNodeValue(ALERT_SETTINGS, null, alertTimeoutSettings);
                // Converting seconds to a TimeSpan and back returns the same count, e.g. 300
                // becomes 300 seconds, cast to the unsigned type the logic service uses.
                var alertPendingMaxTime = new Norvivio.Bl.Logic.Duration { Seconds = (ulong)TimeSpan.FromSeconds(alertTimeoutSettings.AlertPendingMaxTimeInSeconds).TotalSeconds };
                // Built from the same AlertPendingMaxTimeInSeconds value as alertPendingMaxTime,
                // so both durations carry equal seconds.
                var ruleAlertTTL = new Norvivio.Bl.Logic.Duration { Seconds = (ulong)TimeSpan.FromSeconds(alertTimeoutSettings.AlertPendingMaxTimeInSeconds).TotalSeconds };
                var conditionalTTL = new Norvivio.Bl.Logic.Duration { Seconds = (ulong)TimeSpan.FromSeconds(alertTimeoutSettings.AlertProcessingMaxIdleTimeInSeconds).TotalSeconds };
                var mandatoryComment = new MandatoryComment
                {
                    FalseAlarm = alertTimeoutSettings.IsCommentRequiredForFalseAlert,
                    SuspiciousSituation = alertTimeoutSettings.IsCommentRequiredForWarningAlert,
                    ConfirmedAlarm = alertTimeoutSettings.IsCommentRequiredForAlarmAlert
                };
                // The rule and user TTL parameters receive these two equal durations.
                // saveAlertAndConditionalTtl logs its own failures, so this catch only sees errors
                // from SaveNodeValue or from building the values.
                saveAlertAndConditionalTtl(alertPendingMaxTime, ruleAlertTTL, conditionalTTL, mandatoryComment);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error occurred while saving timeout settings for alerts to BL. The changes may be lost.");
            }
        }
        
        #endregion //IConfigurationManager members

        #region Private methods

        private void SubscribeOnChanges()
        {
            // Stored through AddDisposable so both subscriptions end when the manager is disposed.
            AddDisposable((_root.NotificationService.ExportSettingsChanged.Connect().Subscribe(onExportSettingsChanged)));
            AddDisposable((_root.NotificationService.BookmarkSettingsChanged.Connect().Subscribe(onBookmarkSettingsChanged)));
            // Frees the font collection and its unmanaged memory on disposal, along with the
            // export settings on the next line.
            AddDisposable(Disposable.Create(releaseFontCollection));
            AddDisposable(Disposable.Create(() => _commonExportSettings?.Dispose()));
        }

        private void onExportSettingsChanged(ExportSettingsChanged exportSettingsChanged)
        {
            // Reloads before raising the change, so listeners that read CommonExportSettings in
            // the handler see the new values.
            tryLoadCommonExportSettings();
            OnConfigurationChanged(ConfigurationSettingsGroup.CommonExport);
        }

        private void onBookmarkSettingsChanged(BookmarkSettingsChanged changed)
        {
            // Same reload-then-notify order as for export settings.
            tryLoadBookmarkSettings();
            OnConfigurationChanged(ConfigurationSettingsGroup.Bookmark);
        }

        private IJournalSettings loadJournalSettings()
        {
            // Returns a new JournalSettings with its own defaults when no node value is stored.
            return GetNodeValue<IJournalSettings>(SYSTEM_JOURNAL_SETTINGS, null) ??
                        new JournalSettings();
        }

        private void tryLoadJournalSettings()
        {
            try
            {
                DataStorageSettings getDataStorageSettings;
                try
                {
                    // Uses the deadline service's Get deadline; a non-Unimplemented RpcException
                    // is rethrown below and ends in the default values.
                    getDataStorageSettings = _root.Grpc.Execute<DomainSettingsServiceClient, DataStorageSettings>(client => client.GetDataStorageSettings(new GetDataStorageSettingsRequest(),
                            deadline: _root.DeadlineService.Deadline(client, EServiceOpertions.Get)));

                    // Takes the fallback path for a null response or a response without a system
                    // logs section.
                    if (getDataStorageSettings?.SystemLogsSettings == null)
                    {
                        loadOldVersionJournalSettings();
                    }
                    else
                    {
                        // Both durations are truncated, e.g. a 43200 s cleanup period gives 12
                        // hours and a 90000 s retention gives 1.04 days, stored as 1.
                        _journalSettings = new JournalSettings
                        {
                            CleanupPeriod = (int)TimeSpan.FromSeconds(getDataStorageSettings.SystemLogsSettings.CleanupPeriod.Seconds).TotalHours,
                            SystemJournalRetentionPeriodDays = (int)TimeSpan.FromSeconds(getDataStorageSettings.SystemLogsSettings.RetentionPeriod.Seconds).TotalDays
                        };
                        // The VMDA section is optional; without it these four values keep the
                        // JournalSettings defaults.
                        if (getDataStorageSettings.VmdaStorageSettings != null)
                        {
                            _journalSettings.VmdaMetadataRetentionPeriodDays = (int)TimeSpan.FromSeconds(getDataStorageSettings.VmdaStorageSettings.RetentionPeriod.Seconds).TotalDays;
                            _journalSettings.VmdaMetadataPath = getDataStorageSettings.VmdaStorageSettings.NetworkLocation?.Path ?? string.Empty;
                            _journalSettings.VmdaMetadataPathUsername = getDataStorageSettings.VmdaStorageSettings.NetworkLocation?.Username ?? string.Empty;
                            _journalSettings.VmdaMetadataPathPassword = getDataStorageSettings.VmdaStorageSettings.NetworkLocation?.Password ?? string.Empty;
                        }
                        // Kept so saveJournalSettings can send it back in the
                        // UpdateDataStorageSettings request.
                        _journalSettings.Etag = getDataStorageSettings.Etag ?? string.Empty;
                    }
                }
                catch (Grpc.Core.RpcException ex)
                {
                    // Only Unimplemented switches to the fallback; any other RPC status goes to
                    // the outer catch and ends in the defaults.
                    if (ex.StatusCode == Grpc.Core.StatusCode.Unimplemented)
                    {
                        Log.Warn("Method GetDataStorageSettings not implemented. Load old version journal settings");
                        loadOldVersionJournalSettings();
                    }
                    else
                    {
                        throw;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error occurred while getting journal settings from BL. Default values will be used.");
                // Defaults used after any load failure: 1 day system journal retention, 12 hour
                // cleanup, 30 day VMDA metadata retention and empty network location values.
                _journalSettings = new JournalSettings
                {
                    SystemJournalRetentionPeriodDays = 1,
                    CleanupPeriod = 12,
                    VmdaMetadataRetentionPeriodDays = 30,
                    VmdaMetadataPath = string.Empty,
                    VmdaMetadataPathUsername = string.Empty,
                    VmdaMetadataPathPassword = string.Empty,
                };
            }
        }

        private void loadOldVersionJournalSettings()
        {
            // Called without a deadline, unlike the domain settings service calls.
            var response = _root.Grpc.Execute<LogicServiceClient, GetConfigResponse>(client => client.GetConfig(new GetConfigRequest()));

            // Starts from the node-stored copy, so the VMDA path and credentials come from it.
            // Retention and cleanup are then taken from the server (1 day and 12 hours when
            // absent), and VMDA retention is set to 30 days.
            _journalSettings = loadJournalSettings();
            _journalSettings.SystemJournalRetentionPeriodDays = response.MaxEventAge != null
                    ? ((int)TimeSpan.FromSeconds(response.MaxEventAge.Seconds).TotalDays)
                    : 1;
            _journalSettings.VmdaMetadataRetentionPeriodDays = 30;
            _journalSettings.CleanupPeriod = response.EventCleanupPeriod != null
                ? ((int)TimeSpan.FromSeconds(response.EventCleanupPeriod.Seconds).TotalHours)
                : 12;
        }

        private void tryLoadCommonExportSettings()
        {
            // The previous instance is disposed and a default one stored before the remote call,
            // so a failure below leaves defaults or a partly filled instance.
            _commonExportSettings?.Dispose();
            _commonExportSettings = new CommonExportSettings();
            try
            {
                var getExportSettingsResponse = _root.Grpc.Execute<DomainSettingsServiceClient, GetExportSettingsResponse>(client => client.GetExportSettings(new GetExportSettingsRequest(),
                        deadline: _root.DeadlineService.Deadline(client, EServiceOpertions.Get)));
                var settings = getExportSettingsResponse.Settings;

                // An empty body means no background image; otherwise the bytes are copied and
                // written to a temp file by CreateTempFileForPdfBackground.
                if (!settings.PdfBackground.Body.IsEmpty)
                {
                    _commonExportSettings.PdfBackgroundImage = settings.PdfBackground.Body.ToByteArray();
                    _commonExportSettings.CreateTempFileForPdfBackground();
                }

                // Casts between the two EPdfLayout enums by numeric value, so their member numbers
                // must match.
                _commonExportSettings.PdfLayout = (DRAREREX.Framework.UI.Utility.EPdfLayout)settings.Options.PdfLayout;
                _commonExportSettings.PdfCommentPosition = viewAreaToPosition(settings.Options.PdfCommentPlace);
                _commonExportSettings.PdfTimestampPosition = viewAreaToPosition(settings.Options.PdfTimestampPlace);
                _commonExportSettings.PdfSnapshotPosition = viewAreaToPosition(settings.Options.PdfSnapshotPlace);

                // Any previous private font and its memory are released before a new one is built,
                // including when the new settings carry no font file.
                releaseFontCollection();

                // A null font file or an empty body goes to the branch that clears the font.
                if (!(settings.PdfFontFile?.Body.IsEmpty ?? true))
                {
                    byte[] fntData = settings.PdfFontFile.Body.ToByteArray();
                    int fntIndex = settings.Options.PdfFontIndex;

                    _commonExportSettings.PdfFontData = fntData;
                    _commonExportSettings.PdfFontIndex = fntIndex;

                    // System.Drawing's Font substitutes a default family when the face name is not
                    // installed, so the Name check below tells whether the system really has this
                    // face.
                    if (!settings.Options.PdfFontFace.IsNullOrEmpty())
                    {
                        _commonExportSettings.PdfTextFont = new Font(
                            settings.Options.PdfFontFace,
                            settings.Options.PdfFontSize,
                            (FontStyle)settings.Options.PdfFontStyle
                            );
                    }

                    // The font bytes are loaded into a private collection only when no face name
                    // is given or the system could not provide it by name.
                    if (settings.Options.PdfFontFace.IsNullOrEmpty() || _commonExportSettings.PdfTextFont?.Name != settings.Options.PdfFontFace)
                    {
                        // AddMemoryFont takes a pointer, so the bytes are copied to unmanaged
                        // memory first. The block is kept as long as the collection and is freed
                        // together with it.
                        IntPtr fontMemoryData = Marshal.AllocCoTaskMem(fntData.Length);
                        _fontMemoryData = fontMemoryData;
                        Marshal.Copy(fntData, 0, fontMemoryData, fntData.Length);

                        _fontCollection = new PrivateFontCollection();
                        _fontCollection.AddMemoryFont(fontMemoryData, fntData.Length);
                        // fntIndex selects a family within the file; an index outside Families
                        // throws, which the outer catch logs, leaving the settings partly filled.
                        FontFamily fmily = _fontCollection.Families[fntIndex];

                        if (settings.Options.PdfFontFace.IsNullOrEmpty())
                        {
                            // Takes the family's en-US name and writes it into the response
                            // options, so the Font built next and the check below use that name.
                            int enLCID = new CultureInfo("en-US").LCID;
                            settings.Options.PdfFontFace = fmily.GetName(enLCID);

                            _commonExportSettings.PdfTextFont = new Font(
                            settings.Options.PdfFontFace,
                            settings.Options.PdfFontSize,
                            (FontStyle)settings.Options.PdfFontStyle
                            );
                        }

                        // If the name still does not resolve to that family, the Font is built
                        // from the FontFamily object of the private collection.
                        if (settings.Options.PdfFontFace.IsNullOrEmpty() || _commonExportSettings.PdfTextFont?.Name != settings.Options.PdfFontFace)
                        {
                            _commonExportSettings.PdfTextFont = new Font(fmily, settings.Options.PdfFontSize, (FontStyle)settings.Options.PdfFontStyle);
                        }
                    }
                }
                else
                {
                    // No font file on the server clears both the font and its bytes.
                    _commonExportSettings.PdfTextFont = null;
                    _commonExportSettings.PdfFontData = null;
                }

                // When the color is absent, PdfTextColor keeps the CommonExportSettings default;
                // each channel is unpacked by ColorHelper.
                if (settings.Options.PdfTextColor != null)
                {
                    _commonExportSettings.PdfTextColor = Color.FromArgb(unpackColorGradation(settings.Options.PdfTextColor.Alpha),
                                                                        unpackColorGradation(settings.Options.PdfTextColor.Red),
                                                                        unpackColorGradation(settings.Options.PdfTextColor.Green),
                                                                        unpackColorGradation(settings.Options.PdfTextColor.Blue));
                }

                // Opacity and borders are read only when a watermark image exists. unpackPercent
                // turns fractions into clamped percentages, e.g. 0.25 becomes 25.
                if (!settings.WatermarkImage.Body.IsEmpty)
                {
                    _commonExportSettings.ExportWatermarkImage = settings.WatermarkImage.Body.ToByteArray();
                    _commonExportSettings.CreateTempFileForWatermark();
                    _commonExportSettings.ExportWatermarkOpacity = unpackPercent(settings.Options.WatermarkOpacity);

                    // Without a place, the four borders keep their defaults.
                    if (settings.Options.WatermarkPlace != null)
                    {
                        _commonExportSettings.ExportWatermarkBorderBottom = unpackPercent(settings.Options.WatermarkPlace.Bottom);
                        _commonExportSettings.ExportWatermarkBorderTop = unpackPercent(settings.Options.WatermarkPlace.Top);
                        _commonExportSettings.ExportWatermarkBorderLeft = unpackPercent(settings.Options.WatermarkPlace.Left);
                        _commonExportSettings.ExportWatermarkBorderRight = unpackPercent(settings.Options.WatermarkPlace.Right);
                    }
                }
            }
            catch (Exception ex)
            {
                // Unimplemented is only a warning; in both cases the instance stored at the top
                // stays cached with whatever had been filled in.
                if (ex is Grpc.Core.RpcException rpcEx && rpcEx.StatusCode == Grpc.Core.StatusCode.Unimplemented)
                {
                    Log.Warn("Method GetExportSettings is not implemented.");
                }
                else
                {
                    Log.Error(ex, "Error occurred while getting common export settings from BL. Default values will be used.");
                }
            }
        }

        private void tryLoadBookmarkSettings()
        {
            // Created before the call, so failures leave a default instance cached.
            _bookmarkSettings = new DomainBookmarkSettings();
            try
            {
                var response = _root.Grpc.Execute<DomainSettingsServiceClient, GetBookmarkSettingsResponse>(client => client.GetBookmarkSettings(new GetBookmarkSettingsRequest(),
                    deadline: _root.DeadlineService.Deadline(client, EServiceOpertions.Get)));

                // Nothing is applied unless the max duration is positive, e.g. a missing settings
                // message gives 0 and keeps all defaults. The etag is still set afterwards.
                if ((response?.Settings?.BookmarkMaxDuration?.Seconds ?? 0) > 0)
                {
                    // Repeats the check above, so this branch always runs once the outer condition
                    // holds.
                    if(response.Settings.BookmarkMaxDuration != null && response.Settings.BookmarkMaxDuration.Seconds > 0)
                        _bookmarkSettings.MaxDurationHours = (int)TimeSpan.FromSeconds(response.Settings.BookmarkMaxDuration.Seconds).TotalHours;

                    // Protection and retention values are read only when the license allows
                    // storage volume protection; otherwise they keep their defaults.
                    if (ServiceLocator.GetInstance<ILicenseTypeService>().IsStorageVolumeProtectionAvailable)
                    {
                        _bookmarkSettings.MandatoryProtection = response.Settings.MandatoryProtection;
                        _bookmarkSettings.RetentionPeriodType = response.Settings.RetentionPeriodDisplayMode;
                        // Truncated to whole days and applied only when at least 1, e.g. 36 hours
                        // gives 1 while 12 hours gives 0 and keeps the default.
                        int retentionHours = (int)(response.Settings.RetentionPeriod?.ToTimeSpan().TotalDays ?? 0);
                        if (response.Settings.RetentionPeriod != null && retentionHours >= 1)
                            _bookmarkSettings.RetentionPeriod = retentionHours;
                    }

                    // Removes duplicates first by Id, then by Name, keeping the first occurrence
                    // each time, so two categories with different Ids but the same Name reduce to
                    // the first.
                    _bookmarkSettings.Categories = response.Settings.BookmarkCategory.DistinctBy(c => c.Id).DistinctBy(c => c.Name).ToArray();
                }
                // A null response sets a null etag on the settings and their categories.
                setBookmarkSettingsEtag(response?.Etag);
            }
            catch (Exception ex)
            {
                if (ex is Grpc.Core.RpcException rpcEx && rpcEx.StatusCode == Grpc.Core.StatusCode.Unimplemented)
                {
                    Log.Warn("Method GetBookmarkSettings is not implemented.");
                }
                else
                {
                    Log.Error(ex, "Error occurred while getting common export settings from BL. Default values will be used.");
                }
            }
        }

        /// <summary>
        /// Disposes the private font collection, then frees the unmanaged font data it was built on.
        /// </summary>
        private void releaseFontCollection()
        {
            // The collection is disposed before its backing memory is freed, since it was built on
            // that block.
            _fontCollection?.Dispose();
            _fontCollection = null;

            if (_fontMemoryData != IntPtr.Zero)
            {
                Marshal.FreeCoTaskMem(_fontMemoryData);
                _fontMemoryData = IntPtr.Zero;
            }
        }

        /// <summary>
        /// Every category is stamped with the same etag as the whole settings; saveBookmarkSettings
        /// uses this to skip categories that came unchanged from the last load or save.
        /// </summary>
        private void setBookmarkSettingsEtag(string etag)
        {
            if (_bookmarkSettings == null)
                return;

            _bookmarkSettings.Categories
                ?.ForEach(c => c.Etag = etag);
            _bookmarkSettings.Etag = etag;
        }

        private void saveBookmarkSettings(IDomainBookmarkSettings settings)
        {
            try
            {
                // Hours become seconds, e.g. 2 hours gives 7200.
                var updateSettings = new BookmarkSettings
                {
                    BookmarkMaxDuration = new Duration { Seconds = (long)TimeSpan.FromHours(settings.MaxDurationHours).TotalSeconds }
                };
                if (ServiceLocator.GetInstance<ILicenseTypeService>().IsStorageVolumeProtectionAvailable)
                {
                    updateSettings.MandatoryProtection = settings.MandatoryProtection;
                    // Unlimited sends no retention period; otherwise days become seconds, e.g. 7
                    // gives 604800.
                    updateSettings.RetentionPeriod = settings.RetentionPeriodType.In(ERetentionPeriodDisplayMode.Unlimited)
                        ? null
                        : new Duration { Seconds = (long)TimeSpan.FromDays(settings.RetentionPeriod).TotalSeconds };
                    updateSettings.RetentionPeriodDisplayMode = settings.RetentionPeriodType;
                }

                // Only categories with an empty etag or one that differs from the cached settings
                // etag are sent; categories still stamped by the last load or save are left out.
                updateSettings.BookmarkCategory.AddRange(
                    settings.Categories.Where(c => c.Etag.IsNullOrEmpty() || c.Etag != _bookmarkSettings.Etag));

                // The request carries the etag of the cached _bookmarkSettings instance, not the
                // argument's.
                var updateResponse = _root.Grpc.Execute<DomainSettingsServiceClient, UpdateBookmarkSettingsResponse>(client
                    => client.UpdateBookmarkSettings(
                        new UpdateBookmarkSettingsRequest { Settings = updateSettings, Etag = _bookmarkSettings.Etag },
                        deadline: _root.DeadlineService.Deadline(client, EServiceOpertions.Modify))
                );

                // Stamps the returned etag onto the cached instance and its categories; if the
                // argument is a different object, its categories keep their old etags.
                setBookmarkSettingsEtag(updateResponse.Etag);
            }
            catch (Grpc.Core.RpcException ex)
            {
                // Any other RPC status is rethrown to SaveBookmarkSettings, which logs and
                // rethrows it again.
                if (ex.StatusCode != Grpc.Core.StatusCode.Unimplemented)
                {
                    throw;
                }
                Log.Warn("Method UpdateBookmarkSettings is not implemented.");
            }
        }

        private int unpackPercent(float value)
        {
            // Fraction to whole percent: 0.456 gives 45.6, which Convert.ToInt32 rounds to 46,
            // then clamps to 0..100.
            return MathHelper.FitToInterval(Convert.ToInt32(value * 100), 0, 100);
        }

        private int unpackColorGradation(float value)
        {
            return ColorHelper.UnpackColorGradation(value);
        }

        private float packPercent(int value)
        {
            // Inverse of unpackPercent: 46 gives 0.46, clamped to 0..1.
            return MathHelper.FitToInterval(((float)value) / 100, 0, 1);
        }

        private float packColorGradation(byte value)
        {
            return ColorHelper.PackColorGradation(value);
        }

        /// <summary>
        /// Turns edge coordinates into origin and size, e.g. Left 0.1, Right 0.6 gives X 0.1, Width
        /// 0.5; a null area gives RectangleF.Empty.
        /// </summary>
        private static RectangleF viewAreaToPosition(ViewArea viewArea)
        {
            if (viewArea is null)
            {
                return RectangleF.Empty;
            }

            return new RectangleF
            {
                X = viewArea.Left,
                Y = viewArea.Top,
                Width = viewArea.Right - viewArea.Left,
                Height = viewArea.Bottom - viewArea.Top
            };
        }

        private IAlertTimeoutSettings loadAlertTimeoutSettings()
        {
            // Assigns the field as well as returning it; the AlertTimeoutSettings getter relies on
            // the assignment and ignores the return value.
            return _alertTimeoutSettings = GetNodeValue<IAlertTimeoutSettings>(ALERT_SETTINGS, null) ?? new AlertTimeoutSettings();
        }

        private void loadPTZTimeoutSettings()
        {
            _ptzTimeoutSettings = GetNodeValue<IPTZTimeoutSettings>(PTZ_SETTINGS, null) ??
                        new PTZTimeoutSettings();
        }

        private void tryLoadAlertTimeOutSetting()
        {
            try
            {
                // Called without a deadline.
                var logicConfig = _root.Grpc.Execute<LogicServiceClient, GetConfigResponse>(client => client.GetConfig(new GetConfigRequest()));

                // Only RuleAlertTtl is shown; UserAlertTtl is used just for this comparison.
                if (logicConfig.RuleAlertTtl.Seconds != logicConfig.UserAlertTtl.Seconds)
                {
                    Log.Warn("The RuleAlertTTL and UserAlertTTL parameters differs -> the first one will be used for filling GUI.");
                }

                // Inside the getter the field is already filled by loadAlertTimeoutSettings, so
                // the values are written into that node-loaded object in place.
                IAlertTimeoutSettings newAlertTimeoutSettings = _alertTimeoutSettings ?? loadAlertTimeoutSettings();
                newAlertTimeoutSettings.AlertPendingMaxTimeInSeconds = (int)logicConfig.RuleAlertTtl.Seconds;
                newAlertTimeoutSettings.AlertProcessingMaxIdleTimeInSeconds = (int)logicConfig.ConditionalTtl.Seconds;
                newAlertTimeoutSettings.IsCommentRequiredForFalseAlert = logicConfig.RequiredComment.FalseAlarm;
                newAlertTimeoutSettings.IsCommentRequiredForWarningAlert = logicConfig.RequiredComment.SuspiciousSituation;
                newAlertTimeoutSettings.IsCommentRequiredForAlarmAlert = logicConfig.RequiredComment.ConfirmedAlarm;
                _alertTimeoutSettings = newAlertTimeoutSettings;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error occurred while getting timeout settings for alerts from BL. Default values will be used.");
            }
        }

        /// <summary>
        /// Failures are only logged, so SaveAlertTimeoutSettings is not told when the logic service
        /// rejects the change.
        /// </summary>
        private void saveAlertAndConditionalTtl(Norvivio.Bl.Logic.Duration ruleAlertTTL, Norvivio.Bl.Logic.Duration userAlertTTL, Norvivio.Bl.Logic.Duration conditionalTTL,
            MandatoryComment mandatoryComment)
        {
            try
            {
                _root.Grpc.Execute<LogicServiceClient, ChangeConfigResponse>(client => client.ChangeConfig(new ChangeConfigRequest
                {
                    RuleAlertTtl = ruleAlertTTL,
                    UserAlertTtl = userAlertTTL,
                    ConditionalTtl = conditionalTTL,
                    RequiredComment = mandatoryComment
                }));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error while saving alert and conditional ttl");
            }
        }

        private bool saveJournalSettings(IJournalSettings journalSettings)
        {
            try
            {
                // Days and hours become seconds, e.g. 1 day gives 86400 and a 12 hour cleanup
                // gives 43200.
                Duration systemJournalRetentionPeriodDays = new Duration { Seconds = (long)TimeSpan.FromDays(journalSettings.SystemJournalRetentionPeriodDays).TotalSeconds };
                Duration vmdaMetadataRetentionPeriodDays = new Duration { Seconds = (long)TimeSpan.FromDays(journalSettings.VmdaMetadataRetentionPeriodDays).TotalSeconds };
                Duration cleanupPeriod = new Duration { Seconds = (long)TimeSpan.FromHours(journalSettings.CleanupPeriod).TotalSeconds };
                var updateDataStorageSettings = _root.Grpc.Execute<DomainSettingsServiceClient, DataStorageSettings>(client => client.UpdateDataStorageSettings(new UpdateDataStorageSettingsRequest
                {
                    DataStorageSettings = new DataStorageSettings
                    {
                        VmdaStorageSettings = new VmdaStorageSettings
                        {
                            RetentionPeriod = vmdaMetadataRetentionPeriodDays,
                            NetworkLocation = new NetworkLocation
                            {
                                Path = journalSettings.VmdaMetadataPath,
                                Username = journalSettings.VmdaMetadataPathUsername,
                                Password = journalSettings.VmdaMetadataPathPassword,
                            }
                        },
                        SystemLogsSettings = new SystemLogsSettings
                        {
                            RetentionPeriod = systemJournalRetentionPeriodDays,
                            CleanupPeriod = cleanupPeriod
                        },
                        Etag = journalSettings.Etag ?? string.Empty
                    },
                },
                deadline: _root.DeadlineService.Deadline(client, EServiceOpertions.Modify))
                );

                // Stamps the new etag on the caller's object and caches a clone, so later edits to
                // the caller's object do not change the cache.
                journalSettings.Etag = updateDataStorageSettings.Etag;
                _journalSettings = journalSettings.Clone();
                OnConfigurationChanged(ConfigurationSettingsGroup.Journal);
                return true;
            }
            catch (Grpc.Core.RpcException exc)
            {
                // Unimplemented returns false so SaveJournalSettings uses the node storage path.
                // Other statuses are rethrown directly; the catch below does not see them.
                if (exc.StatusCode != Grpc.Core.StatusCode.Unimplemented)
                {
                    throw;
                }
                Log.Warn("Method UpdateDataStorageSettings not implemented.");
                return false;
            }
            catch (Exception ex)
            {
                // Non-RPC failures are logged and rethrown, so they reach the caller of
                // SaveJournalSettings.
                Log.Error(ex, "Error while saving alert and conditional ttl");
                throw;
            }
        }

        private void saveCommonExportSettings(ICommonExportSettings exportSettings)
        {
            try
            {
                // Sends the whole export settings each time, including the full background,
                // watermark and font file bodies.
                _root.Grpc.Execute<DomainSettingsServiceClient, UpdateExportSettingsResponse>(client => client.UpdateExportSettings(
                    new UpdateExportSettingsRequest
                    {
                        Settings = new ExportSettings
                        {
                            PdfBackground = CreateFileData(exportSettings.PdfBackgroundImage),
                            WatermarkImage = CreateFileData(exportSettings.ExportWatermarkImage),
                            PdfFontFile = CreateFileData(exportSettings.PdfFontData),
                            Options = new ExportOptions
                            {
                                PdfLayout = (Norvivio.Bl.Mmexport.EPdfLayout)exportSettings.PdfLayout,
                                PdfCommentPlace = positionToViewArea(exportSettings.PdfCommentPosition),
                                PdfTimestampPlace = positionToViewArea(exportSettings.PdfTimestampPosition),
                                PdfSnapshotPlace = positionToViewArea(exportSettings.PdfSnapshotPosition),
                                WatermarkOpacity = packPercent(exportSettings.ExportWatermarkOpacity),
                                WatermarkPlace = new ViewArea
                                {
                                    Top = packPercent(exportSettings.ExportWatermarkBorderTop),
                                    Bottom = packPercent(exportSettings.ExportWatermarkBorderBottom),
                                    Left = packPercent(exportSettings.ExportWatermarkBorderLeft),
                                    Right = packPercent(exportSettings.ExportWatermarkBorderRight),
                                },
                                PdfFontFace = exportSettings.PdfTextFont?.Name ?? string.Empty,
                                PdfFontSize = exportSettings.PdfTextFont?.Size ?? 0f,
                                PdfFontStyle = (int)(exportSettings.PdfTextFont?.Style ?? FontStyle.Regular),
                                PdfFontIndex = exportSettings.PdfFontIndex,
                                PdfTextColor = new ColorInfo
                                {
                                    Alpha = packColorGradation(exportSettings.PdfTextColor.A),
                                    Red = packColorGradation(exportSettings.PdfTextColor.R),
                                    Green = packColorGradation(exportSettings.PdfTextColor.G),
                                    Blue = packColorGradation(exportSettings.PdfTextColor.B)
                                }
                            }
                        }
                    },
                        deadline: _root.DeadlineService.Deadline(client, EServiceOpertions.Modify)));
            }
            catch (Grpc.Core.RpcException exc)
            {
                // Any other RPC status is rethrown; SaveCommonExportSettings logs and swallows it.
                if (exc.StatusCode != Grpc.Core.StatusCode.Unimplemented)
                {
                    throw;
                }
                Log.Warn("Method UpdateExportSettings is not implemented.");
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error while saving common export settings");
                throw;
            }
        }

        /// <summary>
        /// Inverse of viewAreaToPosition: origin and size become the four edges.
        /// </summary>
        private static ViewArea positionToViewArea(RectangleF position)
        {
            return new ViewArea
            {
                Left = position.Left,
                Top = position.Top,
                Right = position.Right,
                Bottom = position.Bottom
            };
        }

        private FileData CreateFileData(byte[] image)
        {
            // Null becomes an empty ByteString; otherwise the bytes are copied into a new
            // ByteString.
            return new FileData { Body = image != null ? ByteString.CopyFrom(image, 0, image.Length) : ByteString.Empty };
        }

        private void saveOldJournalSettings(IJournalSettings journalSettings)
        {
            try
            {
                // Stores the settings locally, then pushes retention and cleanup to the logic
                // service, e.g. 1 day gives 86400 s. A failure in either step is logged and
                // rethrown.
                SaveNodeValue(SYSTEM_JOURNAL_SETTINGS, null, journalSettings);
                var maxEventAge = new Norvivio.Bl.Logic.Duration { Seconds = (ulong)TimeSpan.FromDays(journalSettings.SystemJournalRetentionPeriodDays).TotalSeconds };
                var eventCleanupPeriod = new Norvivio.Bl.Logic.Duration { Seconds = (ulong)TimeSpan.FromHours(journalSettings.CleanupPeriod).TotalSeconds };
                _root.Grpc.Execute<LogicServiceClient, ChangeConfigResponse>(client => client.ChangeConfig(new ChangeConfigRequest
                {
                    MaxEventAge = maxEventAge,
                    EventCleanupPeriod = eventCleanupPeriod
                }));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error while saving alert and conditional ttl");
                throw;
            }
        }

        #endregion //Private methods
    }
}
