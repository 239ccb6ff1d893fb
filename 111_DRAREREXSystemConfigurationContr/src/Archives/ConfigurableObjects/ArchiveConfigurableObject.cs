/*
 * Wraps an archive descriptor as a configurable object for the configuration panel. The
 * constructor sets the image key from the unit colour, creates the property validator and starts
 * volume state updates, whose stop action is held in a SerialDisposable. It also subscribes to the
 * unit's IsReady value, which drives IsStarted and status notifications. Child property changes
 * raised by the current descriptor are routed into OnObjectPropertyChanged, which validates them
 * and then reports them with the archive itself as the source. Applying changes does nothing at
 * this level.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using DynamicData.Binding;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility;
using DRAREREX.BusinessLayer.Contracts.Configurator;

namespace DRAREREX.System.Configuration.Controllers.Archives.ConfigurableObjects
{
    public partial class ArchiveConfigurableObject : NamedConfigurableObject<IArchiveTypeDescriptor>, IColorable, IAttentionFormattingMessage
    {
        /// <summary>
        /// Built around this object and run on every property change that reaches
        /// OnObjectPropertyChanged, including child changes forwarded from the descriptor.
        /// </summary>
        private readonly ArchivePropertyValidator _archiveValidator;

        /// <summary>
        /// Holds the action that stops volume state updates. Assigning a new value disposes the old
        /// one, so ResumeVolumeStatesUpdate is meant to follow SuspendVolumeStatesUpdate; a start
        /// while already running would run the previous stop action after the new start.
        /// </summary>
        private readonly SerialDisposable _volumeStatesUpdate = new SerialDisposable();

        /// <summary>
        /// Mirrors the unit's last seen IsReady value and is written only in updateArchiveState.
        /// </summary>
        private bool _isActivated;

        public ArchiveConfigurableObject(IArchiveTypeDescriptor archiveUnit) : base(archiveUnit, DisplayableObjectType.Archive)
        {
            setImageListSubKey();
            _archiveValidator = new ArchivePropertyValidator(this);
            startUpdateVolumeStates();
            // Disposing Cleanup therefore also stops volume state updates.
            Cleanup.Add(_volumeStatesUpdate);
            // notifyOnInitialValue makes the current readiness apply at once instead of waiting for the
            // first change.
            Cleanup.Add(BusinessObject.Unit.WhenValueChanged(unit => unit.IsReady, notifyOnInitialValue: true).Subscribe(updateArchiveState));
        }

        public override string GetUnitUid()
        {
            return BusinessObject.Uid;
        }

        /// <summary>
        /// Reports the last readiness seen, not a value read live from the unit.
        /// </summary>
        public override bool IsStarted { get { return _isActivated; } }

        public void SuspendVolumeStatesUpdate()
        {
            // Assigning null disposes the current holder, which calls StopUpdateVolumeStates.
            _volumeStatesUpdate.Disposable = null;
        }

        public void ResumeVolumeStatesUpdate()
        {
            startUpdateVolumeStates();
        }

        protected override void OnDescriptorUpdating(IBaseObjectDescriptor previous)
        {
            // Only archive descriptors carry the child event; any other previous descriptor is
            // passed to the base unchanged. This unsubscribe pairs with the subscribe in
            // OnSubscribeDescriptor, so a swapped-out descriptor stops feeding this object.
            var archiveObj = previous as IArchiveTypeDescriptor;
            if (archiveObj != null)
            {
                archiveObj.ChildObjectPropertyChanged -= descriptor_ChildObjectPropertyChanged;
            }

            base.OnDescriptorUpdating(previous);
        }

        protected override IDisposable OnSubscribeDescriptor(IBaseObjectDescriptor descriptor)
        {
            var archiveObj = descriptor as IArchiveTypeDescriptor;
            if (archiveObj != null)
            {
                archiveObj.ChildObjectPropertyChanged += descriptor_ChildObjectPropertyChanged;
            }

            return base.OnSubscribeDescriptor(descriptor);
        }

        protected override IBaseObjectDescriptor CreateDescriptor()
        {
            return BusinessObject;
        }

        protected override void OnCurrentStateChanged()
        {
            // The IsRemoving flag is set before the base notification runs, so anything reacting
            // to the state change already sees the flag.
            BusinessObject.IsRemoving = CurrentState == ConfigurableObjectState.Removing;
            base.OnCurrentStateChanged();
        }

        public override bool ShouldLoadChildren
        {
            get
            {
                return base.ShouldLoadChildren;
            }

            set
            {
                // The unit is updated first so that it agrees with the base value before the base
                // setter runs.
                BusinessObject.Unit.ShouldLoadChildren = value;
                base.ShouldLoadChildren = value;
            }
        }

        public bool RemoveVolumeFiles
        {
            get
            {
                return BusinessObject.RemoveVolumeFiles;
            }

            set
            {
                BusinessObject.RemoveVolumeFiles = value;
            }
        }

        public bool HasVolumesToRemove
        {
            get
            {
                // Only used domestic volumes count; volumes of any other kind are ignored even if
                // they are marked for removal.
                return BusinessObject.VolumeCollection.OfType<IUsedArchiveDomesticVolume>()
                       .Any(volume => volume.IsRemoving);
            }
        }

        public bool IsCreatingArchiveEmpty
        {
            get
            {
                // This is true only while Adding and when every volume is domestic with the
                // default file type. An empty collection gives true because All on an empty
                // sequence is true, and any non-domestic volume gives false.
                return CurrentState == ConfigurableObjectState.Adding && BusinessObject.VolumeCollection
                    .All(descriptor => descriptor is IArchiveDomesticVolume && ((IArchiveDomesticVolume)descriptor).FileType == default(ArchiveFileType));
            }
        }

        protected override async Task ProcessApplyChanges(IApplyChangesProgressTracker progressTracker)
        {
        }

        protected override async Task ApplyChangesForChildren(IApplyChangesProgressTracker progressTracker)
        {
        }

        public Color Color
        {
            get
            {
                return BusinessObject.Unit.Color;
            }

            // Writes are ignored; the colour always comes from the unit.
            set {}
        }

        public ConfigName ConfigName
        {
            get { return BusinessObject.Unit.ConfigName; }
        }

        public string AttentionFormattingMessage()
        {
            return BusinessObject.AttentionFormattingMessage();
        }

        protected override void OnObjectPropertyChanged(IBaseObjectDescriptor objectDescriptor, ObjectPropertyChangedEventArgs e)
        {
            _archiveValidator.Validate(objectDescriptor, e);
            // The validator sees the descriptor that actually changed, but the base is told the
            // archive's own BusinessObject changed.
            base.OnObjectPropertyChanged(BusinessObject, e);
        }

        private void startUpdateVolumeStates()
        {
            BusinessObject.StartUpdateVolumeStates();
            _volumeStatesUpdate.Disposable = Disposable.Create(() => BusinessObject.StopUpdateVolumeStates());
        }

        private void updateArchiveState(bool isReady)
        {
            // This drops repeats, so OnStatusChanged fires only on a real change. For example, an
            // initial IsReady of false matches the field default and raises nothing.
            if (_isActivated == isReady)
            {
                return;
            }

            _isActivated = isReady;
            OnStatusChanged();
        }

        private void setImageListSubKey()
        {
            // Color.ToString gives text such as "Color [Red]", so each colour yields its own image
            // key.
            ImageListSubKey = Color.ToString();
        }

        private void descriptor_ChildObjectPropertyChanged(object sender, KeyValueDataEventArgs<IBaseObjectDescriptor, ObjectPropertyChangedEventArgs> e)
        {
            OnObjectPropertyChanged(e.Key, e.Value);
        }
    }
}
