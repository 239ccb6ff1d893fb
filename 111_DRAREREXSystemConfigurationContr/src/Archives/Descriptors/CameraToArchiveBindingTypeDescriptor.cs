/*
 * Presents one camera's link to one archive as a set of editable properties: whether the camera is
 * bound, its record mode, stream, retention depth, buffering time, frame rate and detector
 * storyboard option. CreateProperties fills the property cache from the archive context unit whose
 * DisplayId matches the camera's AccessPoint and from the time zone stored by the domain service.
 * Until that has happened, IsBound and RecordMode answer without the cache. SaveAsync turns the
 * edited values back into changes: it removes, updates or creates the context unit, and it pushes
 * requests through two subjects for subscribers to act on. Any change among the archive's matching
 * context units resets the properties so they are read again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using DynamicData;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configurator;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;

namespace DRAREREX.System.Configuration.Controllers.Archives.Descriptors
{
    public sealed class CameraToArchiveBindingTypeDescriptor
        : BaseObjectDescriptor, ICameraToArchiveBindingTypeDescriptor
    {
        /// <summary>
        /// Keys for the two properties that are named by string rather than by a PropertyName
        /// member; they go through GetPropertyValue and SetPropertyValue like the rest.
        /// </summary>
        private const string _isBoundPropertyName = "IsBound";
        private const string _recordModePropertyName = "RecordMode";

        /// <summary>
        /// The archive context unit matched to this camera in CreateProperties; null means the
        /// archive holds no link for the camera, and the save path uses that to choose between
        /// updating and creating.
        /// </summary>
        private IArchiveContextUnitTypeDescriptor _cameraBinding;
        private readonly IRootContainer _root;
        private readonly IArchiveTypeDescriptor _archive;
        /// <summary>
        /// Time zone read when the properties were created;
        /// linkCameraToArchiveAndUpdateTimeZoneRecordRuleIfNeeded compares the current RecordMode
        /// string with it to decide whether a rule request is needed.
        /// </summary>
        private string _timeZone;
        /// <summary>
        /// Set only in RaisePropertiesInitialized and cleared in RemoveProperties, so the IsBound
        /// and RecordMode getters know whether the cache holds values yet.
        /// </summary>
        private bool _isPropertyCollectionInitialized;

        /// <summary>
        /// Name and error message of each invalid property, rebuilt after every property change.
        /// </summary>
        private readonly List<Pair<string, string>> _validationSummary = new List<Pair<string, string>>();

        /// <summary>
        /// Emits each newly created context unit together with its stream; subscribers carry out
        /// the binding itself.
        /// </summary>
        private readonly Subject<(Norvivio.Bl.Config.Unit, IVideoStreamingUnitTypeDescriptor)>
            _bindCameraToArchiveRequired = new Subject<(Norvivio.Bl.Config.Unit, IVideoStreamingUnitTypeDescriptor)>();
        /// <summary>
        /// Emits automatic-rule requests, either camera and time zone pairs to set or camera access
        /// points to remove.
        /// </summary>
        private readonly Subject<SetWriteArchiveAutomaticRuleEventArgs> _setWriteArchiveAutomaticRuleRequired
            = new Subject<SetWriteArchiveAutomaticRuleEventArgs>();

        public CameraToArchiveBindingTypeDescriptor(
            IVideoSourceUnitTypeDescriptor camera,
            IArchiveTypeDescriptor archive)
            : base(
                false,
                camera)
        {
            Camera = camera;
            _archive = archive;
            // The root for the camera's domain supplies both the domain service that reads time
            // zones and the configuration service that creates context units.
            _root = Framework.Utility.DependencyInjector.ServiceLocator.GetInstance<IBusinessLayerProvider>()
                .RootCollection.GetRoot(camera.Domain);
        }

        public IVideoSourceUnitTypeDescriptor Camera { get; }

        private IArchiveUnitTypeDescriptor Archive => _archive.Unit;

        public bool IsBound
        {
            get
            {
                // Before the cache is filled, the answer comes straight from the archive.
                if (!IsPropertyCollectionInitialized)
                    return Archive.IsBoundTo(Camera);
                return GetPropertyValue<bool>(_isBoundPropertyName);
            }

            set
            {
                SetPropertyValue(_isBoundPropertyName, value);

                // Unbinding forces the mode to None. Rebinding leaves it there until the user
                // picks a mode again.
                if (!value)
                    RecordMode = Framework.UI.Contracts.WinFormsControls.CameraRecordMode.None;
            }
        }

        public bool BindDetectorStoryboards
        {
            get => GetPropertyValue<bool>(PropertyName.BindDetectorStoryboards);

            set => SetPropertyValue(PropertyName.BindDetectorStoryboards, value);
        }

        public object RecordMode
        {
            get
            {
                // Before the cache is filled, RecordMode reports None.
                if (!IsPropertyCollectionInitialized)
                    return Framework.UI.Contracts.WinFormsControls.CameraRecordMode.None;
                return GetPropertyValue<object>(_recordModePropertyName);
            }

            set => SetPropertyValue(_recordModePropertyName, value);
        }

        public int DayDepth
        {
            get => GetPropertyValue<int>(PropertyName.DayDepth);

            set => SetPropertyValue(PropertyName.DayDepth, value);
        }

        public int BufferingTime
        {
            get => GetPropertyValue<int>(PropertyName.BufferingTime);

            set => SetPropertyValue(PropertyName.BufferingTime, value);
        }

        public double SpecificFps
        {
            get => GetPropertyValue<double>(PropertyName.SpecificFps);

            set
            {
                // Skips the write when DoubleEqual treats the new value as equal to the current
                // one.
                if (MathHelper.DoubleEqual(SpecificFps, value))
                    return;
                SetPropertyValue(PropertyName.SpecificFps, value);
            }
        }

        public int StreamingId
        {
            get => GetPropertyValue<int>(PropertyName.StreamingId);

            set => SetPropertyValue(PropertyName.StreamingId, value);
        }

        public override bool IsPropertyCollectionInitialized => _isPropertyCollectionInitialized;

        public override bool IsRemoving
        {
            // Without a loaded context unit the descriptor never reports removing, but the setter
            // still refreshes the editing status.
            get => _cameraBinding?.IsRemoving == true;
            set
            {
                if (_cameraBinding != null)
                    _cameraBinding.IsRemoving = value;
                UpdateEditingStatus();
            }
        }

        public IBaseObjectEditor GetEditor(IWinFormsControlsFactory winFormsControlsFactory)
        {
            return winFormsControlsFactory.CreateCameraToArchiveBindingEditor();
        }

        public IObservableValue<IList<Pair<string, object>>> RecordModeValues => _archive.RecordModeValues;

        public IList<Pair<string, bool>> DetectorStoryboardsValues => _archive.DetectorStoryboardsValues;

        public IList<Pair<string, double>> FpsValues => _archive.FpsValues;

        /// <summary>
        /// The int in each pair is the StreamingIndex that StreamingId holds, not the stream's
        /// access point, and the pairs are listed in index order.
        /// </summary>
        public IList<Pair<string, int>> CameraStreams => Camera
            .GetUnitsOfType(UnitType.VideoStreaming)
            .Cast<IVideoStreamingUnitTypeDescriptor>()
            .OrderBy(vs => vs.StreamingIndex)
            .Select(vs => new Pair<string, int>(vs.DisplayName, vs.StreamingIndex))
            .ToList();

        public IEnumerable<Pair<string, string>> ValidationSummary => _validationSummary;

        public IObservable<(Norvivio.Bl.Config.Unit, IVideoStreamingUnitTypeDescriptor)>
            BindCameraToArchiveRequired => _bindCameraToArchiveRequired;

        public IObservable<SetWriteArchiveAutomaticRuleEventArgs>
            SetWriteArchiveAutomaticRuleRequired => _setWriteArchiveAutomaticRuleRequired;

        /// <summary>
        /// Bound entries sort before unbound ones, then ascending DisplayId, then ordinal
        /// DisplayName. With this bound and other unbound, false.CompareTo(true) gives -1, so this
        /// comes first even when its DisplayId is 5 and the other's is 1.
        /// </summary>
        public int CompareTo(ICameraToArchiveBindingTypeDescriptor other)
        {
            if (other == null)
                return 1;

            var res = other.IsBound.CompareTo(IsBound);
            if (res != 0)
                return res;
            res = Camera.DisplayId.CompareTo(other.Camera.DisplayId);
            if (res == 0)
                res = string.Compare(Camera.DisplayName, other.Camera.DisplayName, StringComparison.Ordinal);

            return res;
        }

        public override bool Equals(object obj)
        {
            return equals(obj as ICameraToArchiveBindingTypeDescriptor);
        }

        private bool equals(ICameraToArchiveBindingTypeDescriptor obj)
        {
            if (obj == null)
                return false;
            if (ReferenceEquals(this, obj))
                return true;

            // Equal descriptors hold the same camera object; GetHashCode hashes the camera's Uid.
            return obj.Camera == Camera;
        }

        public override int GetHashCode()
        {
            return Camera.Uid.GetHashCode();
        }

        protected override DynamicData.SourceCache<PropertyDescriptorWrapper, PropertyName> CreatePropertyCache()
        {
            // The subscription is kept in Cleanup. It reacts only to change sets that touch a
            // context unit for this camera's access point, and it resets properties on the main
            // thread so the binding is read again.
            Cleanup.Add(Archive.WhenUnitsChanged(unit => unit.Type == UnitType.ArchiveContext)
                .Transform(unit => (IArchiveContextUnitTypeDescriptor)unit)
                .Where(changes => changes.Any(ch => ch.Current.DisplayId == Camera.AccessPoint))
                .ObserveOnMain()
                .Subscribe(_ => { ResetProperties(); }));
            return base.CreatePropertyCache();
        }

        protected override void RemoveProperties()
        {
            // The flag is cleared after the base removes the properties, so the getters fall back
            // until the next initialization.
            base.RemoveProperties();
            _isPropertyCollectionInitialized = false;
        }

        protected override async void CreateProperties(DynamicData.SourceCache<PropertyDescriptorWrapper, PropertyName> cache)
        {
            try
            {
                var videoStreams = Camera
                    .GetUnitsOfType(UnitType.VideoStreaming);
                // The link is looked up by comparing the context's DisplayId with the camera's
                // AccessPoint; the same test filters the change subscription.
                _cameraBinding = Archive.GetUnitsOfType(UnitType.ArchiveContext)
                    .Cast<IArchiveContextUnitTypeDescriptor>()
                    .FirstOrDefault(context => context.DisplayId == Camera.AccessPoint);
                bool isBound = _cameraBinding != null;
                object recordMode = Framework.UI.Contracts.WinFormsControls.CameraRecordMode.None;
                int streamingId = 0;
                int dayDepth = 0;
                int bufferingTime = 0;
                double specificFps = 0.0d;
                bool bindDetectorStoryboards = false;

                if (isBound)
                {
                    // The unit's properties are acquired before any of its fields are read below.
                    await _cameraBinding.AcquirePropertiesAsync().ConfigureAwait(false);

                    _timeZone = await _root.DomainService.
                        GetArchiveBindingTimeZoneAsync(Camera.AccessPoint, Archive.AccessPoint).ConfigureAwait(false);
                    // A stored time zone takes precedence over ConstantRecording. If neither is
                    // set, the mode stays None.
                    if (_timeZone != null)
                        recordMode = _timeZone;
                    else if (_cameraBinding.ConstantRecording)
                        recordMode = Framework.UI.Contracts.WinFormsControls.CameraRecordMode.Permanently;

                    // The binding stores a stream access point, while the editor works with
                    // indexes, so it is mapped to that stream's StreamingIndex; if no stream
                    // matches, the index is 0.
                    streamingId = videoStreams
                        .Cast<IVideoStreamingUnitTypeDescriptor>()
                        .FirstOrDefault(vs => vs.AccessPoint == _cameraBinding.StreamingId)
                        ?.StreamingIndex ?? 0;
                    dayDepth = _cameraBinding.DayDepth;
                    bufferingTime = _cameraBinding.BufferingTime;
                    // Rounded to six decimals, so a stored 12.4999999 shows as 12.5.
                    specificFps = Math.Round(_cameraBinding.SpecificFps, 6);
                    bindDetectorStoryboards = _cameraBinding.BindDetectorStoryboards;
                }

                // All seven properties are added in one cache edit, and the initialized flag is
                // set only after they exist, so the getters stop falling back only once values are
                // present.
                using (CreateUpdateSection())
                {
                    cache.Edit(updater =>
                    {
                        AddObjectProperty(updater,
                            ValuePropertyDescriptor.Create(_isBoundPropertyName, isBound));
                        AddObjectProperty(updater,
                            ValuePropertyDescriptor.Create(_recordModePropertyName, recordMode));
                        AddObjectProperty(updater,
                            ValuePropertyDescriptor.Create(PropertyName.StreamingId, streamingId));
                        AddObjectProperty(updater,
                            ValuePropertyDescriptor.Create(PropertyName.BufferingTime, bufferingTime));
                        AddObjectProperty(updater,
                            ValuePropertyDescriptor.Create(PropertyName.DayDepth, dayDepth));
                        AddObjectProperty(updater,
                            ValuePropertyDescriptor.Create(PropertyName.SpecificFps, specificFps));
                        AddObjectProperty(updater,
                            ValuePropertyDescriptor.Create(PropertyName.BindDetectorStoryboards, bindDetectorStoryboards));
                    });

                    RaisePropertiesInitialized();
                }
            }
            catch (Exception ex)
            {
                // Failures, including those from the awaited calls, are logged and swallowed; if
                // initialization was not reached, the flag stays false.
                Log.Error(ex);
            }
        }

        protected override void RaisePropertiesInitialized()
        {
            // The flag is set before the base raises its notification, so handlers already see
            // initialized values.
            _isPropertyCollectionInitialized = true;
            base.RaisePropertiesInitialized();
        }

        protected override void OnObjectPropertyChanged(ObjectPropertyChangedEventArgs args)
        {
            base.OnObjectPropertyChanged(args);

            // The summary is rebuilt after the base has handled the change.
            updateValidationSummary();
        }

        protected override Framework.UI.Utility.EditingStatus HasChanges()
        {
            var res = base.HasChanges();

            // An unbound descriptor with invalid fields counts as Changed, because unbinding does
            // not save those fields.
            if (!IsBound && res == Framework.UI.Utility.EditingStatus.Invalid)
                res = Framework.UI.Utility.EditingStatus.Changed;

            return res;
        }

        /// <summary>
        /// Each path returns true when it changed or requested something; when nothing did,
        /// ResetProperties reloads the stored state and discards the edits.
        /// </summary>
        public async global::System.Threading.Tasks.Task SaveAsync()
        {
            bool res;

            if (!IsBound)
                res = removeCameraBindingIfLinked();
            else
            {
                // For an existing link both calls run: the field update first, then the link call,
                // which only compares the time zone because _cameraBinding is set.
                res = changeCameraBindingIfLinked();
                var linkResult = await linkCameraToArchiveAndUpdateTimeZoneRecordRuleIfNeeded().ConfigureAwait(false);
                res = res || linkResult;
            }

            if (!res)
                ResetProperties();
        }

        private async global::System.Threading.Tasks.Task<bool> linkCameraToArchiveAndUpdateTimeZoneRecordRuleIfNeeded()
        {
            bool res = false;

            // A new context unit is created only when the archive had none for this camera.
            if (_cameraBinding == null)
                res = await linkCameraToArchiveAsync().ConfigureAwait(false);
            
            // Modes that are not strings, such as None or Permanently, give null; so moving from a
            // time zone to Permanently sends the pair (Camera, null).
            var tz = RecordMode as string;
            if (tz != _timeZone)
            {
                // The add list carries this camera's pair and the remove list is null.
                _setWriteArchiveAutomaticRuleRequired.OnNext(
                    new SetWriteArchiveAutomaticRuleEventArgs(
                        new[] { (Camera, tz) }, null));
                res = true;
            }

            return res;
        }

        private bool changeCameraBindingIfLinked()
        {
            if (_cameraBinding == null)
                return false;

            var streamingUnit = getVideoStreamingUnit();
            bool res = false;
            // The stream changes only when a stream with the selected index exists and its access
            // point differs from the stored one.
            if (streamingUnit != null && _cameraBinding.StreamingId != streamingUnit.AccessPoint)
            {
                _cameraBinding.StreamingId = streamingUnit.AccessPoint;
                res = true;
            }

            // fillBindingOptions is placed before the || so it runs even when the stream already
            // changed.
            res = fillBindingOptions(_cameraBinding) || res;

            // Save is called whether or not any field changed.
            _cameraBinding.Save();

            return res;
        }

        /// <summary>
        /// Looks up the camera's stream by the selected StreamingId index; null when no stream has
        /// that index.
        /// </summary>
        private IVideoStreamingUnitTypeDescriptor getVideoStreamingUnit()
        {
            return Camera.GetUnitsOfType(UnitType.VideoStreaming)
                .Cast<IVideoStreamingUnitTypeDescriptor>()
                .FirstOrDefault(u => u.StreamingIndex == this.StreamingId);
        }

        private bool removeCameraBindingIfLinked()
        {
            if (_cameraBinding == null)
                return false;

            Log.Debug($"Remove linked camera '{Camera.AccessPoint}' from archive '{Archive.AccessPoint}'");

            // The unit is marked removing and saved. A removal request for the camera's access
            // point then follows, and true is returned in every case.
            _cameraBinding.IsRemoving = true;
            _cameraBinding.Save();

            _setWriteArchiveAutomaticRuleRequired.OnNext(new SetWriteArchiveAutomaticRuleEventArgs(null, new[] { Camera.AccessPoint }));
            return true;
        }

        private async global::System.Threading.Tasks.Task<bool> linkCameraToArchiveAsync()
        {
            var streamingUnit = getVideoStreamingUnit();
            if (streamingUnit == null)
            {
                // With no stream at the selected index, the method returns false and nothing is
                // emitted.
                Log.Error($"No video stream with index {StreamingId} for camera '{Camera.AccessPoint}'");
                return false;
            }
            var cameraBinding = await _root.ConfigurationService
                .GetUnitFactoryAsync<IArchiveContextUnitFactory>(UnitType.ArchiveContext, Archive).ConfigureAwait(false);
            // No link is created when no stream has the selected index. ConstantRecord is the
            // only mode that sets the constant flag.
            var unit = cameraBinding.Create(Archive.AccessPoint, streamingUnit.AccessPoint, Camera.AccessPoint,
                Equals(RecordMode, Framework.UI.Contracts.WinFormsControls.CameraRecordMode.Permanently), BufferingTime,
                DayDepth, SpecificFps, BindDetectorStoryboards);

            // A null unit from the factory counts as no change.
            if (unit == null)
                return false;

            // The new unit is not saved here; it is handed to subscribers together with its
            // stream.
            _bindCameraToArchiveRequired.OnNext((unit, streamingUnit));
            return true;
        }

        private bool fillBindingOptions(IArchiveContextUnitTypeDescriptor binding)
        {
            var res = false;
            // Only Permanently sets ConstantRecording; a time zone string or None clears it.
            var mode = RecordMode.Equals(Framework.UI.Contracts.WinFormsControls.CameraRecordMode.Permanently);
            if (binding.ConstantRecording != mode)
            {
                binding.ConstantRecording = mode;
                res = true;
            }

            if (binding.BufferingTime != BufferingTime)
            {
                binding.BufferingTime = BufferingTime;
                res = true;
            }

            if (binding.DayDepth != DayDepth)
            {
                binding.DayDepth = DayDepth;
                res = true;
            }

            var bindDetectorStoryboards = BindDetectorStoryboards;
            if (binding.BindDetectorStoryboards != bindDetectorStoryboards)
            {
                binding.BindDetectorStoryboards = bindDetectorStoryboards;
                res = true;
            }

            // DoubleEqual keeps tiny differences in frame rate from counting as a change.
            if (!MathHelper.DoubleEqual(binding.SpecificFps, SpecificFps))
            {
                binding.SpecificFps = SpecificFps;
                res = true;
            }

            return res;
        }

        private void updateValidationSummary()
        {
            // Cleared first, so a descriptor that is not invalid ends with an empty summary.
            _validationSummary.Clear();
            if (EditingStatus != Framework.UI.Utility.EditingStatus.Invalid)
                return;

            foreach (var property in Properties.Where(propertyDescriptorWrapper => propertyDescriptorWrapper.EditingStatus == Framework.UI.Utility.EditingStatus.Invalid))
                _validationSummary.Add(new Pair<string, string>(property.Name, property.ErrorMessage));
        }
    }
}
