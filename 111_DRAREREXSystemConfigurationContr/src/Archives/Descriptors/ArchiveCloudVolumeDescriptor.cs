/*
 * Describes one object-storage archive volume for a property-grid configuration editor. It either
 * wraps an existing volume unit or, when none is given, builds a new volume from properties
 * supplied by a volume unit factory. CreateProperties fills the base descriptor's property cache
 * and attaches attributes, and it hooks nested connection-parameter descriptors so their changes
 * and editing status reach this descriptor. TestConnectionAsync probes the connection parameters
 * and encryption key, asks whether to reuse a volume found there, and writes the outcome into the
 * validation summary. HasChanges merges nested editing status with a refused reuse, and a refused
 * reuse makes the whole form invalid until the next probe.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using System.Reactive.Threading.Tasks;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Norvivio.Bl.Archive;
using DynamicData;
using DynamicData.Alias;
using DynamicData.Binding;
using DynamicData.Kernel;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors;
using DRAREREX.BusinessLayer.NblServices.Configurator.PropertySorters;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Video.Contracts.Controllers.Monitor;
using EArchiveFileSystemType = DRAREREX.BusinessLayer.Contracts.Configuration.EArchiveFileSystemType;
using EProbeResultCode = Norvivio.Bl.Archive.ProbeVolumeResponse.Types.EProbeResultCode;

namespace DRAREREX.System.Configuration.Controllers.Archives.Descriptors
{
    /// <summary>
    /// The first base constructor argument is true exactly when no unit is passed. Name, equality
    /// and hashing prefer the unit's label over the name given to the constructor.
    /// </summary>
    public class ArchiveCloudVolumeDescriptor : BaseObjectDescriptor, IArchiveCloudVolume, IUnitPropertyDescriptorFactoryMethod
    {
        private readonly IBaseArchiveTypeDescriptor _archiveDescriptor;
        private readonly string _name;
        private readonly IArchiveObjectVolumeUnitTypeDescriptor _volumeUnit;
        private readonly IArchiveVolumeUnitFactory _volumeUnitFactory;
        /// <summary>
        /// Starts true when a factory is supplied, so a new volume is formatted unless a probe
        /// finds an existing volume and the user accepts it.
        /// </summary>
        private bool _shouldBeFormatted;
        private readonly UnitPropertyDescriptorFactoryMethod _propertyDescriptorFactoryMethod;
        private IPropertySorter _propertySorter;
        /// <summary>
        /// Set when the user answers No to the reuse warning. HasChanges then reports Invalid until
        /// the next probe clears it.
        /// </summary>
        private bool _existingVolumeUsingForbidden;
        /// <summary>
        /// Always replaced rather than mutated. New lists are compared element by element, so an
        /// identical list raises no change notification.
        /// </summary>
        private List<ValidationSummaryMessage> _validationSummary = new List<ValidationSummaryMessage>();
        /// <summary>
        /// Stays null when NgpVersion.Is460Branch returns true for the domain's root, and
        /// TestConnectionAsync then returns without doing anything.
        /// </summary>
        private readonly IObjectVolumeProbe _objectVolumeProbe;
        private readonly IRootContainer _root;

        public ArchiveCloudVolumeDescriptor(
            string volumeName,
            IBaseArchiveTypeDescriptor archiveDescriptor,
            IArchiveVolumeUnitFactory volumeUnitFactory = null,
            IArchiveObjectVolumeUnitTypeDescriptor unit = null) : base(unit == null, archiveDescriptor)
        {
            _name = volumeName;
            _archiveDescriptor = archiveDescriptor;
            _volumeUnit = unit;
            TestConnectionRequired = IsCreating;

            if (_volumeUnit != null)
            {
                VolumeId = _volumeUnit.VolumeId;
                // A unit update rebuilds the base properties and refreshes ServerReadOnly.
                // Subscriptions go into Cleanup so they end together with the descriptor.
                Cleanup.Add(_volumeUnit.Updated.Subscribe(_ => resetDescriptorProperties()));

                // State changes are re-raised as VolumeState, which also recomputes the validation
                // summary through the OnPropertyChanged override.
                Cleanup.Add(_volumeUnit
                    .WhenPropertyChanged(u => u.State)
                    .Subscribe(_ => OnPropertyChanged(PropertyName.VolumeState)));
            }

            _volumeUnitFactory = volumeUnitFactory;
            if (_volumeUnitFactory != null)
            {
                _propertyDescriptorFactoryMethod = new UnitPropertyDescriptorFactoryMethod(this);
            }

            // New volumes (factory present) default to being formatted; existing ones do not.
            _shouldBeFormatted = _volumeUnitFactory != null;

            _root = ServiceLocator.GetInstance<IBusinessLayerProvider>().RootCollection.GetRoot(_archiveDescriptor.Domain);

            // Returning early leaves _objectVolumeProbe null, so connection testing is disabled
            // for this root.
            if (NgpVersion.Is460Branch(_root))
            {
                return;
            }

            _objectVolumeProbe = new ObjectVolumeProbe(_root, archiveDescriptor.FileSystem.NodeName);

            Cleanup.Add(_objectVolumeProbe);
        }

        /// <summary>
        /// Nested descriptor of the ConnectionParams property; the null-conditional yields null
        /// when that property is not in the cache.
        /// </summary>
        public IBaseObjectDescriptor ConnectionParams =>
            this[PropertyName.ConnectionParams]
                .ValueOrDefault()?
                .WrappedProperty.As<UnitPropertyDescriptor>().ExpandableTypeDescriptor;

        public EArchiveFileSystemType FileSystemType => EArchiveFileSystemType.Object;

        public ArchiveVolumeSchema Schema => _archiveDescriptor.Schema;

        public IArchiveObjectVolumeUnitTypeDescriptor Unit => _volumeUnit;

        public string Name => _volumeUnit?.Label ?? _name;

        public string VolumeId { get; }

        public ulong CapacityBytes
        {
            get => GetPropertyValue<ulong>(PropertyName.VolumeSize);
            set => SetPropertyValue(PropertyName.VolumeSize, value);
        }

        public bool ShouldBeFormatted
        {
            get => _shouldBeFormatted;
            // The setter keeps the field and the Format property in step. It returns early on an
            // unchanged value to avoid a redundant property change.
            set
            {
                if (_shouldBeFormatted == value)
                {
                    return;
                }

                _shouldBeFormatted = value;
                SetPropertyValue(PropertyName.Format, value);
            }
        }

        public string EncryptionKey
        {
            get => GetPropertyValue<string>(PropertyName.AesKeyHex);
            // A null key is stored as an empty string.
            set => SetPropertyValue(PropertyName.AesKeyHex, value ?? string.Empty);
        }

        public bool ReadOnly
        {
            get => GetPropertyValue<bool>(PropertyName.ReadOnly);
            set => SetPropertyValue(PropertyName.ReadOnly, value);
        }

        /// <summary>
        /// The read-only flag as loaded from the server, set when properties are created and after
        /// unit updates, not by user edits of ReadOnly. It locks the VolumeSize property.
        /// </summary>
        public bool ServerReadOnly { get; private set; }

        public bool VolumeExists { get; private set; }

        public IList<ValidationSummaryMessage> ValidationSummary => _validationSummary;

        /// <summary>
        /// With a unit, removal is tracked by the unit rather than by this descriptor.
        /// </summary>
        public override IObservable<bool> Removing
        {
            get
            {
                if (_volumeUnit == null)
                {
                    return base.Removing;
                }

                return _volumeUnit.Removing;
            }
        }

        public override bool IsRemoving
        {
            get => _volumeUnit?.IsRemoving ?? base.IsRemoving;
            set
            {
                if (_volumeUnit != null)
                {
                    _volumeUnit.IsRemoving = value;
                }
                else
                {
                    base.IsRemoving = value;
                }

                // Runs after either branch so the editing status reflects the new removal flag.
                UpdateEditingStatus();
            }
        }

        /// <summary>
        /// Starts equal to IsCreating. Any probe that returns a response clears it, even a non-OK
        /// one, and an exception sets it back to IsCreating.
        /// </summary>
        public bool TestConnectionRequired { get; private set; }

        public async Task TestConnectionAsync()
        {
            if (_objectVolumeProbe == null)
            {
                return;
            }

            // The wait message is shown first so it stays visible while the probe is awaited.
            updateValidationSummary(new List<ValidationSummaryMessage> {
                new ValidationSummaryMessage {
                    Message = StringResources.NewSmbSettingsPanel_WaitText,
                    MessageType = ValidationSummaryPanelMessageType.Info
                }});

            // Default outcome, replaced on a non-OK status or an exception.
            var checkConnectionMessage = new ValidationSummaryMessage {
                Message = StringResources.ArchiveVolume_TestConnection_Success,
                MessageType = ValidationSummaryPanelMessageType.Info
            };

            try
            {
                var response = await probeVolumeAsync();
                // ENotVolume is reported as Info, and every other non-OK code as Error. Codes not
                // listed show the response's own ErrorDetails. An EOk whose reuse was refused
                // still shows the success text; the invalid state then comes from HasChanges.
                if (response.StatusCode != EProbeResultCode.EOk)
                {
                    checkConnectionMessage = new ValidationSummaryMessage
                    {
                        Message = response.StatusCode switch
                        {
                            EProbeResultCode.ENotAuthorized => StringResources
                                .ArchiveVolume_ErrorDetails_PermissionDenied,
                            EProbeResultCode.ENotVolume => StringResources.ArchiveVolume_ErrorDetails_NotAVolume,
                            EProbeResultCode.EError => StringResources
                                .ArchiveVolume_ErrorDetails_InputOutputError,
                            EProbeResultCode.ENoKeyError => StringResources.ArchiveEncryptionKeyDialog_EnterKeyText,
                            _ => response.ErrorDetails
                        },
                        MessageType = response.StatusCode == EProbeResultCode.ENotVolume
                            ? ValidationSummaryPanelMessageType.Info
                            : ValidationSummaryPanelMessageType.Error
                    };
                }

                // A response of any status counts as a completed test.
                TestConnectionRequired = false;
            }
            catch (Exception ex)
            {
                checkConnectionMessage = new ValidationSummaryMessage
                {
                    Message = StringResources.ArchiveVolume_ErrorDetails_InputOutputError,
                    MessageType = ValidationSummaryPanelMessageType.Error
                };

                Log.Error(ex, "Test connection to the object volume failed.");

                // After a failure, a new volume needs another successful test.
                TestConnectionRequired = IsCreating;
            }
            finally
            {
                // The summary ends up holding exactly one message. The editing status is then
                // recomputed, including any refused reuse.
                updateValidationSummary(new List<ValidationSummaryMessage> { checkConnectionMessage });
                UpdateEditingStatus();
            }
        }

        private async Task<ProbeVolumeResponse> probeVolumeAsync()
        {
            // Sends the nested connection properties and the current encryption key.
            var response = await _objectVolumeProbe.ProbeAsync(ConnectionParams.Properties.ToList(), EncryptionKey);

            // Cleared on each probe so a refusal from an earlier probe does not persist.
            _existingVolumeUsingForbidden = false;
#pragma warning disable CS0618  // Type or member is obsolete
            // EOk or ENoKeyError means a volume already exists at the location. Only then does the
            // modal Yes/No warning appear, and answering No forbids using it.
            if (response.StatusCode.In(EProbeResultCode.EOk, EProbeResultCode.ENoKeyError) 
                && ExtendedMessageBox.ShowWarning(
                ServiceLocator.GetInstance<IMainFormController>().Form.Form,
                StringResources.ArchiveVolume_AlreadyExistsWarning, global::System.Windows.Forms.MessageBoxButtons.YesNo) 
                == global::System.Windows.Forms.DialogResult.No)
            {
                _existingVolumeUsingForbidden = true;
            }
#pragma warning restore CS0618  // Type or member is obsolete

            // Only an accepted EOk goes on to adopt the found volume's settings.
            if (response.StatusCode != EProbeResultCode.EOk
                || _existingVolumeUsingForbidden)
            {
                return response;
            }

            // Must be set before updateFormattingOptions, which reads it. Here it turns formatting
            // off, so an existing volume is not formatted.
            VolumeExists = true;

            updateFormattingOptions();

            // Capacity is always taken from the server. The label is taken only when the server
            // reports a non-empty one.
            CapacityBytes = response.CapacityBytes;

            if (!response.Label.IsNullOrEmpty())
            {
                SetPropertyValue(PropertyName.Label, response.Label);
            }

            return response;
        }

        public override void ResetProperties()
        {
            // Ignored while an update section is open, which also stops re-entry from the property
            // changes made below.
            if (IsUpdating)
            {
                return;
            }

            using (CreateUpdateSection())
            {
                IsRemoving = false;

                // Formatting is switched off and the key cleared even for a new volume.
                ShouldBeFormatted = false;
                EncryptionKey = string.Empty;

                _volumeUnit?.ResetProperties();
                base.ResetProperties();
            }
        }

        /// <summary>
        /// With a unit, its properties are added plus a hidden Format property fixed to false. With
        /// only a factory, the factory's properties are built with attributes and Format is seeded
        /// from _shouldBeFormatted. With neither, the cache stays empty.
        /// </summary>
        protected override void CreateProperties(SourceCache<PropertyDescriptorWrapper, PropertyName> cache)
        {
            cache.Edit(updater =>
            {
                if (_volumeUnit != null)
                {
                    _volumeUnit.Properties.ForEach(p => AddObjectProperty(updater, p));

                    Attribute[] attributes = { new BrowsableAttribute(false) };
                    base.AddObjectProperty(updater, ValuePropertyDescriptor.Create(PropertyName.Format, false, attributes));
                }
                else if (_volumeUnitFactory != null)
                {
                    // Created before any descriptor is built because createAttributes calls it.
                    _propertySorter = new DefaultPropertySorter();
                    _volumeUnitFactory
                        .GetUnitProperties(_archiveDescriptor.FileSystemType, _archiveDescriptor.Schema)
                        .ForEach(property =>
                        {
                            if (property.Id == PropertyName.Format)
                            {
                                property.ValueBool = _shouldBeFormatted;
                            }

                            base.AddObjectProperty(updater, CreatePropertyDescriptor(property));
                        });
                }
            });

            // Raised after the edit completes. ServerReadOnly must then be read before the
            // volume-size lock, which depends on it.
            RaisePropertiesInitialized();

            initServerReadOnly(cache);
            updateVolumeSizeReadOnlyState(cache);
        }

        /// <summary>
        /// Appends to the caller's list when one is given. Any exception during creation yields
        /// null instead of propagating.
        /// </summary>
        public PropertyDescriptor CreatePropertyDescriptor(Norvivio.Bl.Config.PropertyDescriptor property, List<Attribute> attributes = null)
        {
            try
            {
                if (attributes == null)
                {
                    attributes = new List<Attribute>();
                }

                createAttributes(property.Id, attributes);

                return _propertyDescriptorFactoryMethod.CreatePropertyDescriptor(property, attributes);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Adds per-property attributes: Format hidden, AesKeyHex with the key editor,
        /// ConnectionParams read-only and VolumeSize shown through the bytes-to-gigabytes
        /// converter. The sorter then adds ordering attributes, so _propertySorter must already be
        /// set.
        /// </summary>
        private void createAttributes(string propertyName, List<Attribute> attributes)
        {
            if (propertyName == PropertyName.Format)
            {
                attributes.Add(new BrowsableAttribute(false));
            }
            else if (propertyName == PropertyName.AesKeyHex)
            {
                attributes.Add(new EditorAttribute(
                    typeof(ArchiveEncryptionKeyEditor),
                    typeof(UITypeEditor)));
            }
            else if (propertyName == PropertyName.ConnectionParams)
            {
                attributes.Add(new ReadOnlyAttribute(true));
            }
            else if (propertyName == PropertyName.VolumeSize)
            {
                attributes.Add(new TypeConverterAttribute(typeof(BytesToGigabytesTypeConverter)));
            }

            _propertySorter.AddAttributes(propertyName, attributes);
        }

        protected override void AddObjectProperty(
            ISourceUpdater<PropertyDescriptorWrapper, PropertyName> updater, 
            PropertyDescriptorWrapper propertyDescriptor)
        {
            base.AddObjectProperty(updater, propertyDescriptor);

            // Properties with a nested descriptor forward its property changes and editing status
            // to this descriptor.
            if (propertyDescriptor.WrappedProperty is IUnitPropertyDescriptor unitProperty 
                && unitProperty.ExpandableTypeDescriptor != null)
            {
                unitProperty.ExpandableTypeDescriptor.ObjectPropertyChanged += (sender, args) => OnObjectPropertyChanged(args);
                SubscribeToEditingStatusChangedOf(unitProperty.ExpandableTypeDescriptor);
            }
        }

        protected override void DestroyProperty(PropertyDescriptorWrapper propertyDescriptorWrapper)
        {
            if (propertyDescriptorWrapper.WrappedProperty is IUnitPropertyDescriptor unitProperty 
                && unitProperty.ExpandableTypeDescriptor != null)
            {
                // Mirrors the editing-status subscription made in AddObjectProperty.
                UnsubscribeFromEditingStatusChangedOf(unitProperty.ExpandableTypeDescriptor);
            }

            base.DestroyProperty(propertyDescriptorWrapper);
        }

        protected override EditingStatus HasChanges()
        {
            // Invalid from the base result wins outright.
            var hasChanges = base.HasChanges();
            if (hasChanges == EditingStatus.Invalid)
            {
                return hasChanges;
            }

            foreach (var propertyDescriptorWrapper in Properties)
            {
                if (propertyDescriptorWrapper.WrappedProperty is IUnitPropertyDescriptor unitProperty
                    && unitProperty.ExpandableTypeDescriptor != null)
                {
                    // Statuses are merged with |=. Any nested descriptor that makes the result
                    // Invalid stops the loop at once.
                    hasChanges |= unitProperty.ExpandableTypeDescriptor.EditingStatus;

                    if (hasChanges == EditingStatus.Invalid)
                    {
                        return EditingStatus.Invalid;
                    }
                }
            }

            // A refused reuse overrides every other status.
            if (_existingVolumeUsingForbidden)
            {
                hasChanges = EditingStatus.Invalid;
            }

            return hasChanges;
        }

        public bool IsFailoverMode { get; }

        public void Save()
        {
            _volumeUnit?.Save();
        }

        public IBaseObjectEditor GetEditor(IWinFormsControlsFactory winFormsControlsFactory)
        {
            return winFormsControlsFactory.CreateArchiveObjectVolumeEditor();
        }

        public bool EncryptionAllowed()
        {
            // FileSystemType is always Object here, so this depends on the AesKeyHex property
            // being present and the license allowing volume encryption.
            return FileSystemType == EArchiveFileSystemType.Object
                   && HasProperty(PropertyName.AesKeyHex)
                   && ServiceLocator.GetInstance<ILicenseTypeService>().IsStorageVolumeEncryptionAvailable;
        }

        public bool Equals(IArchiveCloudVolume other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Requires the same concrete type, a case-insensitive name match and the very same
            // unit instance. Two new descriptors (both units null) named "Vol" and "vol" are
            // therefore equal.
            return other is ArchiveCloudVolumeDescriptor descriptor
                   && string.Equals(Name, other.Name, StringComparison.OrdinalIgnoreCase) 
                   && ReferenceEquals(_volumeUnit, descriptor._volumeUnit);
        }

        public int CompareTo(IArchiveVolume other)
        {
            // Existing volumes sort before new ones: if this is creating and the other is not, the
            // result is 1. Equal states fall back to a culture-aware name comparison.
            var compareValue = IsCreating == other.IsCreating ? 0 : IsCreating ? 1 : -1;

            if (compareValue == 0)
            {
                compareValue = String.Compare(Name, other.Name, StringComparison.CurrentCulture);
            }

            return compareValue;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            var other = obj as IArchiveCloudVolume;

            return Equals(other);
        }

        public override int GetHashCode()
        {
            // Case-insensitive like the name check in Equals, so equal descriptors hash alike.
            return StringComparer.OrdinalIgnoreCase.GetHashCode(Name);
        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // Any other property change recomputes the summary. The exclusion prevents recursion,
            // because updating the summary raises ValidationSummary itself.
            if (propertyName != nameof(ValidationSummary))
            {
                updateValidationSummary();
            }

            base.OnPropertyChanged(propertyName);
        }

        protected override SourceCache<PropertyDescriptorWrapper, PropertyName> CreatePropertyCache()
        {
            var cache = base.CreatePropertyCache();
            // Only new volumes replay nested connection properties once they are added.
            if (IsCreating)
            {
                watchPathPropertyAndValidate(cache);
            }

            return cache;
        }

        private void watchPathPropertyAndValidate(SourceCache<PropertyDescriptorWrapper, PropertyName> cache)
        {
            cache
                .Connect()
                .WhereReasonsAre(ChangeReason.Add)
                .Subscribe(changes =>
                {
                    // Looks for the first newly added ConnectionParams property that carries a
                    // nested descriptor.
                    var propertiesChanged = changes
                       .Select(ch => ch.Current.WrappedProperty)
                       .OfType<IUnitPropertyDescriptor>()
                       .FirstOrDefault(property => property.Name == PropertyName.ConnectionParams
                                                   && property.ExpandableTypeDescriptor != null);

                    if (propertiesChanged == null)
                    {
                        return;
                    }

                    // Deferred so the nested properties are reported after the cache edit
                    // finishes; fireEditingStatusUpdate: false keeps an untouched new form free of error
                    // messages.
                    CallHelper.AsyncInvoke(() =>
                    {
                        propertiesChanged.ExpandableTypeDescriptor.Properties.ForEach(p =>
                        {
                            OnObjectPropertyChanged(p, fireEditingStatusUpdate: false);
                        });
                    });
                });
        }

        private void updateValidationSummary()
        {
            // Builds one error message for each invalid property, or an empty list when all are
            // valid. After a test the summary holds one result message, so the next unrelated
            // property change with no invalid properties replaces it with an empty summary.
            var messages = Properties
                .Where(propertyDescriptorWrapper => propertyDescriptorWrapper.EditingStatus == EditingStatus.Invalid)
                .Select(propertyDescriptorWrapper => new ValidationSummaryMessage
                    {
                        Message = propertyDescriptorWrapper.ErrorMessage,
                        MessageType = ValidationSummaryPanelMessageType.Error
                    })
                .ToList();

            updateValidationSummary(messages);
        }

        private void updateValidationSummary(List<ValidationSummaryMessage> messages)
        {
            if (messages.SequenceEqual(_validationSummary))
            {
                return;
            }

            _validationSummary = messages;
            OnPropertyChanged(nameof(ValidationSummary));
        }

        private void resetDescriptorProperties()
        {
            // Skipped while an update section is open, for example during ResetProperties.
            if (IsUpdating)
            {
                return;
            }

            base.ResetProperties();
            // Refreshed from the reloaded ReadOnly value after the unit update.
            ServerReadOnly = ReadOnly;
        }

        private void updateFormattingOptions()
        {
            // Formatting is the inverse of existence: a found volume is not formatted.
            setFormattingOptions(!VolumeExists);
        }

        private void setFormattingOptions(bool shouldBeFormatted)
        {
            // Unchanged values return early so no redundant Format change is raised.
            if (ShouldBeFormatted == shouldBeFormatted)
            {
                return;
            }

            _shouldBeFormatted = shouldBeFormatted;
            SetPropertyValue(PropertyName.Format, shouldBeFormatted);
        }

        private void initServerReadOnly(SourceCache<PropertyDescriptorWrapper, PropertyName> cache)
        {
            // A missing ReadOnly property or a non-bool value gives false.
            ServerReadOnly = cache
                                 .Lookup(PropertyName.ReadOnly)
                                 .ValueOrDefault()?
                                 .Value is bool readOnly
                            && readOnly;
        }

        private void updateVolumeSizeReadOnlyState(SourceCache<PropertyDescriptorWrapper, PropertyName> cache)
        {
            // The lock applies only when VolumeSize is a UnitPropertyDescriptor, which supports
            // dynamic read-only.
            if (cache
                   .Lookup(PropertyName.VolumeSize)
                   .ValueOrDefault()?
                   .WrappedProperty is UnitPropertyDescriptor unitProperty)
            {
                unitProperty.SetDynamicReadOnly(ServerReadOnly);
            }
        }
    }
}
