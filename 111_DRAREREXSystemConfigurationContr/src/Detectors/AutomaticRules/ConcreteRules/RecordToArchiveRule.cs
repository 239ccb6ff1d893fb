/*
 * Edits one automatic rule that pairs a WriteArchive rule (camera, archive, post-record time) with
 * an optional RaiseAlert rule (archive, camera zone, negated pre-record offset, raise mode)
 * through combo and time property views. The constructor builds the views, fills the mode and
 * camera lists, loads values from the passed rules or from defaults, and only then subscribes to
 * business-layer change events. Choosing a camera rebuilds the archive list. Camera or archive
 * collection changes, camera activation changes and relevant display-name changes all lead to
 * Reinitialize, which restores the selection by cached name. ApplyCurrentValuesToRule hands the
 * result to the collector, and Dispose must run to detach the business-layer handlers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DetectorsConfigurationDialog.AutomaticRules;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DetectorsConfigurationDialog.AutomaticRules.ConcreteRules;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DetectorsConfigurationDialog;
using DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DetectorsConfigurationDialog.RuleProperties;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;
using garvito.ngp.BusinessLayer;
using static garvito.ngp.BusinessLayer.RuleAction;
using Drarerex.Ngp.BusinessLayer.Configuration;
using DRAREREX.BusinessLayer.Contracts.Domain;

namespace DRAREREX.System.Configuration.Controllers.Detectors.AutomaticRules.ConcreteRules
{
    public class RecordToArchiveRule : RuleBase, IRecordToArchiveRule
    {
        #region Private Fields
        /// <summary>
        /// Used three ways: its host limits the camera list, its parent camera is the default
        /// selection for a new rule, and its rules container supplies the detector for the
        /// lost-objects default.
        /// </summary>
        private readonly RulesContainerOwner _ownerObject;

        /// <summary>
        /// Null when the rule has no write or alert part yet; ApplyCurrentValuesToRule replaces
        /// them with what the collector returns after an edit.
        /// </summary>
        private WriteArchive? _writeArchive;
        private RaiseAlert? _raiseAlert;

        private readonly IBusinessLayerProvider _businessLayerProvider;
        private readonly ComboRulePropertyView<ValueContainer<RecordToArchiveMode>> _alertModeProperty;
        private readonly ComboRulePropertyView<ICamera> _cameraProperty;
        private readonly ComboRulePropertyView<IArchive> _archiveProperty;
        private readonly TimeRulePropertyView _preRecordDurationProperty;
        private readonly TimeRulePropertyView _postRecordDurationProperty;

        /// <summary>
        /// Pre-record time is shown as a positive span from 0 to 24 hours, but RaiseAlert stores it
        /// negated as an offset; see invertTimeSpan.
        /// </summary>
        private readonly TimeSpan _defaultPreRecordDuration = new TimeSpan(0, 0, 0);
        private readonly TimeSpan _minimumPreRecordDuration = new TimeSpan(0, 0, 0);
        private readonly TimeSpan _maximumPreRecordDuration = new TimeSpan(24, 0, 0);

        /// <summary>
        /// Applies only when the owner's detector is a LostObject unit on an Iit2Engine engine of
        /// the selected camera; every other case uses the zero default below.
        /// </summary>
        private readonly TimeSpan _defaultPostrecordDurationForLostObjectsDetector = TimeSpan.FromSeconds(15);
        private readonly TimeSpan _defaultPostRecordDuration = new TimeSpan(0, 0, 0);
        private readonly TimeSpan _minimumPostRecordDuration = new TimeSpan(0, 0, 0);
        private readonly TimeSpan _maximumPostRecordDuration = new TimeSpan(24, 0, 0);

        /// <summary>
        /// Display names of the last selection, kept so Reinitialize can pick the matching items
        /// again after the lists are rebuilt.
        /// </summary>
        private string _currentCameraName;
        private string _currentArchiveName;
        #endregion

        #region Constructors
        public RecordToArchiveRule(
            IBusinessLayerProvider provider,
            IRulesRestrictionController restrictionController,
            WriteArchive? writingRule,
            RaiseAlert? alertRule,
            RulesContainerOwner ownerObject) : base(restrictionController)
        {
            _businessLayerProvider = provider.ArgumentNotNull("domain");
            _ownerObject = ownerObject.ArgumentNotNull("ownerObject");

            _writeArchive = writingRule;
            _raiseAlert = alertRule;

            Name = StringResources.AutomaticRule_RecordToArchive;

            _alertModeProperty = AutomaticRulesControlsFactory.CreateComboPropertyView<ValueContainer<RecordToArchiveMode>>(false);
            _alertModeProperty.Description = StringResources.AutomaticRule_RecordToArchive_ArchiveRecordModeFieldName;
            AddAndSubscribeProperty(_alertModeProperty);
            _alertModeProperty.PropertyValueChanged += alertMode_PropertyValueChanged;

            _cameraProperty = AutomaticRulesControlsFactory.CreateComboPropertyView<ICamera>(false);
            _cameraProperty.Description = StringResources.AutomaticRule_RecordToArchive_CameraFieldName;
            AddAndSubscribeProperty(_cameraProperty);
            _cameraProperty.PropertyValueChanged += camera_PropertyValueChanged;

            _archiveProperty = AutomaticRulesControlsFactory.CreateComboPropertyView<IArchive>(false);
            _archiveProperty.Description = StringResources.AutomaticRule_RecordToArchive_RecordInArchiveFieldName;
            AddAndSubscribeProperty(_archiveProperty);
            _archiveProperty.PropertyValueChanged += archive_PropertyValueChanged;

            // Initializing pre-record time property
            const bool AlwaysEditPreRecordDuration = true;
            var preRecordDurationContainer = new ValueContainer<TimeSpan>(_defaultPreRecordDuration);

            _preRecordDurationProperty= AutomaticRulesControlsFactory.CreateTimeRulePropertyView(
                _minimumPreRecordDuration, _maximumPreRecordDuration,
                AlwaysEditPreRecordDuration, preRecordDurationContainer);
            _preRecordDurationProperty.Title = StringResources.AutomaticRule_RecordToArchive_WriteToArchiveBeforeName;
            _preRecordDurationProperty.Description = StringResources.AutomaticRule_RecordToArchive_WriteToArchiveBeforeFieldName;
            AddAndSubscribeProperty(_preRecordDurationProperty);

            // Initializing post-record time property
            const bool AlwaysEditPostRecordDuration = true;
            // No camera has been chosen at this point, so this only seeds the view; the real
            // default is computed again once the camera is selected below.
            var postRecordDurationContainer = getDefaultPostRecordDurationForOwnerObject(_cameraProperty.Value, _ownerObject);

            _postRecordDurationProperty = AutomaticRulesControlsFactory.CreateTimeRulePropertyView(
                _minimumPostRecordDuration, _maximumPostRecordDuration,
                AlwaysEditPostRecordDuration, postRecordDurationContainer);
            _postRecordDurationProperty.Title = StringResources.AutomaticRule_RecordToArchive_WriteToArchiveAfterName;
            _postRecordDurationProperty.Description = StringResources.AutomaticRule_RecordToArchive_WriteToArchiveAfterFieldName;
            AddAndSubscribeProperty(_postRecordDurationProperty);

            // Both lists must be filled before values are assigned, because selectDefaultCamera
            // and the archive lookup search the views' Values.
            fillAlertModeList();
            RefillBusinessObjects();

            // The camera is set before the archive: if assigning it raises the camera handler, the
            // archive list is rebuilt and may select the camera's default archive, which the next
            // line then overrides with the stored archive.
            if (_writeArchive.HasValue)
            {
                _cameraProperty.Value = _writeArchive.Value.Camera;
                _archiveProperty.Value = _writeArchive.Value.Archive;

                _currentCameraName = _writeArchive.Value.Camera.Name;
                _currentArchiveName = _writeArchive.Value.Archive.Name;

                _postRecordDurationProperty.Value = new ValueContainer<TimeSpan>(_writeArchive.Value.PostRecord);
            }
            else
            {
                // New rule: the default is worked out after the owner's camera is selected, so
                // the lost-objects default applies to that camera.
                selectDefaultCamera();
                _postRecordDurationProperty.Value = getDefaultPostRecordDurationForOwnerObject(_cameraProperty.Value, _ownerObject);
            }

            if (_raiseAlert.HasValue)
            {
                _alertModeProperty.Value = new ValueContainer<RecordToArchiveMode>(getRecordMode(_raiseAlert.Value.Mode));
                // The stored offset is the negated pre-record time, so an offset of -10 s is shown
                // as 10 s.
                _preRecordDurationProperty.Value = new ValueContainer<TimeSpan>(invertTimeSpan(_raiseAlert.Value.Offset));
            }
            else
            {
                // With no alert rule the mode is RecordOnly, and the alert mode handler then hides
                // the pre-record time.
                _alertModeProperty.Value = new ValueContainer<RecordToArchiveMode>(RecordToArchiveMode.RecordOnly);
                _preRecordDurationProperty.Value = new ValueContainer<TimeSpan>(_defaultPreRecordDuration);
            }

            // Subscribing last keeps business-layer events from calling Reinitialize on a
            // half-built rule, and IsFullyCreated lets the alert mode handler update add-new
            // availability from now on.
            subscribeToChangeEvents();
            IsFullyCreated = true;
        }
        #endregion Constructors

        #region Public Properties
        public ICamera Camera
        {
            get { return _cameraProperty.Value; }
        }

        public IArchive Archive
        {
            get { return _archiveProperty.Value; }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Detaches the business-layer handlers so the provider's observers stop calling
        /// Reinitialize on this rule, then detaches the camera and archive view handlers.
        /// </summary>
        public override void Dispose()
        {
            unsubscribeFromChangeEvents();

            _cameraProperty.PropertyValueChanged -= camera_PropertyValueChanged;
            _archiveProperty.PropertyValueChanged -= archive_PropertyValueChanged;

            base.Dispose();
        }
        #endregion

        #region RuleBase implementation
        public override RuleType Type
        {
            get { return RuleType.RecordToArchiveRule; }
        }

        protected override void ApplyCurrentValuesToRule(IAutomaticRulesCollector collector)
        {
            // With no edits, the stored rules, which may be null, are handed to the collector as
            // they are, so an untouched rule is kept exactly.
            if (EditingStatus == EditingStatus.Unchanged)
            {
                collector.CollectWriteArchiveRule(_writeArchive);
                collector.CollectRaiseAlertRule(_raiseAlert);
                return;
            }

            // After any edit the write rule is always rebuilt from the current camera, archive and
            // post-record time.
            _writeArchive = collector.CollectWriteArchiveRule(
                _archiveProperty.Value,
                _cameraProperty.Value,
                _postRecordDurationProperty.Value.Value);

            // An alert needs a mode other than RecordOnly and a camera, because its zone comes
            // from the camera; otherwise the alert part is set to null and not passed to the
            // collector.
            if ((_alertModeProperty.Value.Value != RecordToArchiveMode.RecordOnly) && (_cameraProperty.Value != null))
            {
                _raiseAlert = collector.CollectRaiseAlertRule(
                    _archiveProperty.Value,
                    _cameraProperty.Value.Zone,
                    invertTimeSpan(_preRecordDurationProperty.Value.Value),
                    getRaiseAlertMode());
                return;
            }

            _raiseAlert = null;
        }

        /// <summary>
        /// The current names are captured before base.Reinitialize; when nothing is selected the
        /// earlier cached name is kept, so an item that disappears and comes back can be selected
        /// again. IsReinitializing is true for the whole run.
        /// </summary>
        public override void Reinitialize()
        {
            IsReinitializing = true;

            _currentCameraName = _cameraProperty.Value == null ? _currentCameraName : _cameraProperty.Value.Name;
            _currentArchiveName = _archiveProperty.Value == null ? _currentArchiveName : _archiveProperty.Value.Name;

            base.Reinitialize();

            if (!string.IsNullOrEmpty(_currentCameraName))
            {
                // If no camera with that name exists, FirstOrDefault yields null and the selection
                // is cleared.
                _cameraProperty.Value = _cameraProperty.Values.FirstOrDefault(value => value.Name == _currentCameraName);
            }

            // The archive list is always rebuilt for whatever camera is now selected, and it is
            // empty when none is.
            updateArchiveList();

            // Restoring the archive only makes sense with a camera, since without one the archive
            // list is empty.
            if (_cameraProperty.Value != null && !string.IsNullOrEmpty(_currentArchiveName))
            {
                _archiveProperty.Value = _archiveProperty.Values.FirstOrDefault(value => value.Name == _currentArchiveName);
            }

            IsReinitializing = false;
        }
        #endregion RuleBase implementation

        #region Private RuleBase implementation
        /// <summary>
        /// Lists only the cameras with archives that the restriction controller allows for the
        /// owner's host, keyed by display name. It runs from the constructor, so sealing it keeps a
        /// subclass override from running before construction finishes.
        /// </summary>
        protected sealed override void RefillBusinessObjects()
        {
            IEnumerable<KeyValuePair<string, ICamera>> cameraKeyValuePairs = RestrictionController
                .GetAvailableCamerasWithArchives(_ownerObject.GetOwnerHost(), this)
                .Select(camera => new KeyValuePair<string, ICamera>(getCameraName(camera), camera));

            _cameraProperty.UpdateList(cameraKeyValuePairs.ToList());
        }
        #endregion RuleBase implementation

        #region Other Members
        /// <summary>
        /// Selects the owner's parent only when it is a camera and that same instance is in the
        /// list; == on interface types compares references. Otherwise the selection is left
        /// unchanged.
        /// </summary>
        private void selectDefaultCamera()
        {
            if (_ownerObject.Parent is ICamera)
            {
                var defaultCamera = _cameraProperty.Values.FirstOrDefault(value => value == _ownerObject.Parent);
                if (defaultCamera != null)
                {
                    _cameraProperty.Value = defaultCamera;
                }
            }
        }

        /// <summary>
        /// DisplayName gets two handlers: one reacts to camera renames, the other to renames of
        /// archives relevant to this rule.
        /// </summary>
        private void subscribeToChangeEvents()
        {
            IComponentCollectionChangedObserver componentCollectionObserver = _businessLayerProvider.ComponentCollectionChangedObserver;
            IComponentPropertiesChangedObserver componentPropertiesChangedObserver = _businessLayerProvider.ComponentPropertiesChangedObserver;

            componentCollectionObserver.CameraCollectionChanged += collectionChangedEvents_CameraCollectionChanged;
            componentCollectionObserver.ArchiveCollectionChanged += collectionChangedEvents_ArchiveCollectionChanged;

            componentPropertiesChangedObserver.IsActivatedChanged += componentPropertiesChangedObserver_IsActivatedChanged;
            componentPropertiesChangedObserver.DisplayNameChanged += componentPropertiesChangedObserver_DisplayNameChanged;
            componentPropertiesChangedObserver.DisplayNameChanged += componentPropertiesChangedObserver_ArchiveDisplayNameChanged;
        }

        private void unsubscribeFromChangeEvents()
        {
            IComponentCollectionChangedObserver componentCollectionObserver = _businessLayerProvider.ComponentCollectionChangedObserver;
            IComponentPropertiesChangedObserver componentPropertiesChangedObserver = _businessLayerProvider.ComponentPropertiesChangedObserver;

            componentCollectionObserver.CameraCollectionChanged -= collectionChangedEvents_CameraCollectionChanged;
            componentCollectionObserver.ArchiveCollectionChanged -= collectionChangedEvents_ArchiveCollectionChanged;

            componentPropertiesChangedObserver.IsActivatedChanged -= componentPropertiesChangedObserver_IsActivatedChanged;
            componentPropertiesChangedObserver.DisplayNameChanged -= componentPropertiesChangedObserver_DisplayNameChanged;
            componentPropertiesChangedObserver.DisplayNameChanged -= componentPropertiesChangedObserver_ArchiveDisplayNameChanged;
        }

        private void collectionChangedEvents_CameraCollectionChanged(object sender, ComponentCollectionChangedEventArgs<ICamera> e)
        {
            // A deleted rule ignores the event, because reinitializing it would rebuild lists
            // nobody uses.
            if (IsDeleted)
            {
                return;
            }

            Reinitialize();
        }

        private void collectionChangedEvents_ArchiveCollectionChanged(object sender, ComponentCollectionChangedEventArgs<IArchive> e)
        {
            if (IsDeleted)
            {
                return;
            }

            Reinitialize();
        }

        /// <summary>
        /// Fills selectable alert modes to the combo box control.
        /// </summary>
        private void fillAlertModeList()
        {
            // The order here is the order shown in the combo box, with RecordOnly first.
            IList<KeyValuePair<string, ValueContainer<RecordToArchiveMode>>> alertModes = new List<KeyValuePair<string, ValueContainer<RecordToArchiveMode>>>();

            alertModes.Add(new KeyValuePair<string, ValueContainer<RecordToArchiveMode>>(StringResources.AutomaticRule_RecordToArchive_RecordToArchiveMode_Record, new ValueContainer<RecordToArchiveMode>(RecordToArchiveMode.RecordOnly)));
            alertModes.Add(new KeyValuePair<string, ValueContainer<RecordToArchiveMode>>(StringResources.AutomaticRule_RecordToArchive_RecordToArchiveMode_RecordAndAlert, new ValueContainer<RecordToArchiveMode>(RecordToArchiveMode.RecordAndAlert)));
            alertModes.Add(new KeyValuePair<string, ValueContainer<RecordToArchiveMode>>(StringResources.AutomaticRule_RecordToArchive_RecordToArchiveMode_RecordAndAlertIfNoActive, new ValueContainer<RecordToArchiveMode>(RecordToArchiveMode.RecordAndAlertIfNoActive)));

            _alertModeProperty.UpdateList(alertModes); ;
        }

        /// <summary>
        /// RecordAndAlert maps to Always; any other mode maps to OnlyIfNotActiveDetectorInZone. It
        /// is only called when the mode is not RecordOnly.
        /// </summary>
        private RaiseAlert.ERaiseMode getRaiseAlertMode()
        {
            return _alertModeProperty.Value.Value == RecordToArchiveMode.RecordAndAlert ?
                RaiseAlert.ERaiseMode.Always : RaiseAlert.ERaiseMode.OnlyIfNotActiveDetectorInZone;
        }

        /// <summary>
        /// The reverse mapping: Always gives RecordAndAlert, and every other raise mode gives
        /// RecordAndAlertIfNoActive, so an existing alert never loads as RecordOnly.
        /// </summary>
        private RecordToArchiveMode getRecordMode(RaiseAlert.ERaiseMode mode)
        {
            return mode != RaiseAlert.ERaiseMode.Always ? RecordToArchiveMode.RecordAndAlertIfNoActive : RecordToArchiveMode.RecordAndAlert;
        }

        /// <summary>
        /// Negates the tick count, so 10 s becomes -10 s and -10 s becomes 10 s; the same helper
        /// converts in both directions.
        /// </summary>
        private static TimeSpan invertTimeSpan(TimeSpan timeSpan)
        {
            return new TimeSpan(-1 * timeSpan.Ticks);
        }

        /// <summary>
        /// Uses the naming service when one is set, and the camera's own DisplayName otherwise.
        /// </summary>
        private string getCameraName(ICamera camera)
        {
            if (NamingService == null)
            {
                return camera.DisplayName;
            }

            return NamingService.GetDisplayName(camera);
        }

        /// <summary>
        /// Works the same way as getCameraName, but for archives.
        /// </summary>
        private string getArchiveName(IArchive archive)
        {
            if (NamingService == null)
            {
                return archive.DisplayName;
            }

            return NamingService.GetDisplayName(archive);
        }

        /// <summary>
        /// Casts the container's rules to IDetector2, finds the camera's engine that holds that
        /// detector, and returns 15 s only for an Iit2Engine engine with a LostObject unit; a null
        /// detector, camera, engine list or unit gives 0 s.
        /// </summary>
        private ValueContainer<TimeSpan> getDefaultPostRecordDurationForOwnerObject(ICamera camera, RulesContainerOwner ownerObject)
        {
            var detector = ownerObject.RulesContainer.GetAutomaticRules() as IDetector2;
            if ((detector != null) && (camera != null) && (camera.DetectorEngines != null))
            {
                var detectorEngine = camera.DetectorEngines.FirstOrDefault(de => de.Detectors.Any(d => d == detector));
                if ((detectorEngine != null) && (detectorEngine.TypeName == "Iit2Engine") &&
                    (detector.Unit != null) && (detector.Unit.GetTypeName() == "LostObject"))
                {
                    return new ValueContainer<TimeSpan>(_defaultPostrecordDurationForLostObjectsDetector);
                }
            }

            return new ValueContainer<TimeSpan>(_defaultPostRecordDuration);
        }

        /// <summary>
        /// Without a camera the archive list is cleared. Otherwise it lists the archives the
        /// restriction controller allows for that camera and selects the camera's default archive
        /// when that archive is in the list.
        /// </summary>
        private void updateArchiveList()
        {
            if (_cameraProperty.Value == null)
            {
                _archiveProperty.UpdateList(new List<KeyValuePair<string, IArchive>>());
                return;
            }

            IEnumerable<KeyValuePair<string, IArchive>> archiveKeyValuePairs = RestrictionController
                .GetAvailableArchiveForCamera(_cameraProperty.Value, this)
                .Select(archive => new KeyValuePair<string, IArchive>(getArchiveName(archive), archive));

            _archiveProperty.UpdateList(archiveKeyValuePairs.ToList());

            if (_cameraProperty.Value.DefaultArchive != null && _archiveProperty.Values.Contains(_cameraProperty.Value.DefaultArchive))
            {
                _archiveProperty.Value = _cameraProperty.Value.DefaultArchive;
            }
        }

        /// <summary>
        /// An archive matters if it belongs to the selected camera or is currently listed; null
        /// always gives false.
        /// </summary>
        private bool isArchivePresent(IArchive archive)
        {
            return (archive != null) && ((_cameraProperty.Value != null && _cameraProperty.Value.Archives.Contains(archive)) || _archiveProperty.Values.Contains(archive));
        }
        #endregion Other Members

        #region Event Handlers
        /// <summary>
        /// Pre-record time only matters when an alert is raised, so the view is hidden for
        /// RecordOnly. The constructor sets the mode before IsFullyCreated is true, so availability
        /// is not updated during construction.
        /// </summary>
        private void alertMode_PropertyValueChanged(object sender, EventArgs e)
        {
            if (_alertModeProperty.Value.Value == RecordToArchiveMode.RecordOnly)
            {
                _preRecordDurationProperty.IsAvailable = false;
            }
            else
            {
                _preRecordDurationProperty.IsAvailable = true;
            }

            if (IsFullyCreated)
            {
                UpdateAddNewPropertyAvailability();
            }
        }

        private void camera_PropertyValueChanged(object sender, EventArgs e)
        {
            // A new camera means a new archive list, so the archive choice is rebuilt before the
            // rule is reported as changed.
            updateArchiveList();
            // The archive's editing status is updated whenever the camera changes, based on
            // whether the camera's status differs from GetModifiedStatus(false).
            _archiveProperty.UpdateEditingStatus(_cameraProperty.EditingStatus != EditingStatus.GetModifiedStatus(false));
            ProcessRuleChanged();
        }

        private void archive_PropertyValueChanged(object sender, EventArgs e)
        {
            ProcessRuleChanged();
        }

        void componentPropertiesChangedObserver_IsActivatedChanged(object sender, DataEventArgs<IActivatedComponent> e)
        {
            // Only camera activation changes matter here, because they can change which cameras
            // are available.
            if ((e.Data is ICamera) && (!IsDeleted))
            {
                Reinitialize();
            }
        }

        void componentPropertiesChangedObserver_DisplayNameChanged(object sender, DataEventArgs<IFriendlyNamedComponent> e)
        {
            // Camera renames change the list labels and the cached names used to restore the
            // selection.
            if ((e.Data is ICamera) && (!IsDeleted))
            {
                Reinitialize();
            }
        }

        void componentPropertiesChangedObserver_ArchiveDisplayNameChanged(object sender, DataEventArgs<IFriendlyNamedComponent> e)
        {
            // e.Data as IArchive is null for anything that is not an archive, and isArchivePresent
            // rejects null, so other renamed components are ignored.
            if (isArchivePresent(e.Data as IArchive) && (!IsDeleted))
            {
                Reinitialize();
            }
        }
        #endregion
    }
}
