/*
 * Presents an archive volume that already exists on the server and is backed by a volume unit
 * descriptor. The unit's property wrappers fill this descriptor's cache, and the unit's updates,
 * state changes and capacity changes are relayed back here. The name comes from the root folder or
 * from the archive file path. Pending removal and formatting feed the editing status. A reset
 * undoes pending edits on both this descriptor and the unit. For root-folder volumes, the space
 * info reports the whole capacity as used.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reactive;
using Norvivio.Bl.Archive;
using Norvivio.Bl.Config;
using DynamicData.Binding;
using DynamicData.Kernel;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors;
using DRAREREX.BusinessLayer.NGP;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility;
using PropertyDescriptor = System.ComponentModel.PropertyDescriptor;
using DependencyInjector = DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.System.Configuration.Controllers.Archives.Descriptors
{
    public sealed class UsedArchiveDomesticVolumeDescriptor : BaseArchiveDomesticVolumeDescriptor, IUsedArchiveDomesticVolume
    {
        public UsedArchiveDomesticVolumeDescriptor(IArchiveTypeDescriptor archiveDescriptor,
                                                   IArchiveVolumeUnitTypeDescriptor unit,
                                                   FileInfo rootFolder,
                                                   bool isFailoverMode,
                                                   FileInfo archiveFile)
            : base(rootFolder, archiveDescriptor, unit, archiveFile)
        {
            Name = getVolumeName(unit, rootFolder);
            Unit = unit;
            IsFailoverMode = isFailoverMode;

            // Disk storage entries are root-folder volumes; every other entry is a file volume.
            FileType = File.Type == EFileType.DiskStorage ? ArchiveFileType.RootFolder : ArchiveFileType.File;

            // Server-side updates to the unit re-read this descriptor's properties and refresh
            // ServerReadOnly.
            Cleanup.Add(Unit.Updated.Subscribe((_) =>
            {
                resetDescriptorProperties();
            }));
            // The true argument also fires once at subscription, so the volume state is announced
            // right away.
            Cleanup.Add(Unit.WhenPropertyChanged((u) => u.State, true).Subscribe((pv) => OnPropertyChanged(PropertyName.VolumeState)));
            // Capacity changes recompute the space figures on the main thread.
            Cleanup.Add(unit.WhenValueChanged((t) => t.CapacityBytes).ObserveOnMain().Subscribe((_) => updateVolumesCapacity()));
        }

        public override string VolumeId => Unit.VolumeId;

        public IArchiveVolumeUnitTypeDescriptor Unit { get; }

        public override IObservable<bool> Removing => Unit.Removing;

        public override bool IsRemoving
        {
            get => Unit.IsRemoving;
            set
            {
                // The flag lives on the unit; the editing status is recomputed after each change.
                Unit.IsRemoving = value;
                UpdateEditingStatus();
            }
        }

        public bool ReadOnly
        {
            get => GetPropertyValue<bool>(PropertyName.ReadOnly);
            set => SetPropertyValue(PropertyName.ReadOnly, value);
        }

        /// <summary>
        /// The read-only value as last read from the unit's properties, kept apart from ReadOnly,
        /// which the user can edit. It decides whether the volume size can be changed.
        /// </summary>
        public bool ServerReadOnly { get; private set; }

        public bool IsFailoverMode { get; }

        /// <summary>
        /// Only volumes with a block file system let the user change their size.
        /// </summary>
        public bool IsVolumeSizeEditable => FileSystemType == EArchiveFileSystemType.Block;

        public override bool ShouldBeFormatted
        {
            get => base.ShouldBeFormatted;
            set
            {
                base.ShouldBeFormatted = value;
                UpdateEditingStatus();
            }
        }

        public override string EncryptionKey
        {
            get => GetPropertyValue<string>(PropertyName.AesKeyHex);
            // Null is stored as an empty string.
            set => SetPropertyValue(PropertyName.AesKeyHex, value ?? string.Empty);
        }

        /// <summary>
        /// Base equality must hold first. After that, volumes match when they are the same object
        /// or share the same unit.
        /// </summary>
        public override bool Equals(IArchiveDomesticVolume other)
        {
            if (!base.Equals(other))
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return other is IUsedArchiveDomesticVolume volume && Unit == volume.Unit;
        }

        public override void ResetProperties()
        {
            // A reset is ignored while an update is in progress.
            if (IsUpdating)
            {
                return;
            }

            using (CreateUpdateSection())
            {
                // These setters each recompute the editing status. The unit's pending edits are
                // then dropped before the base properties are reset.
                IsRemoving = false;
                ShouldBeFormatted = false;
                EncryptionKey = null;
                Unit.ResetProperties();
                base.ResetProperties();
            }
        }

        public void Save()
        {
            Unit.Save();
        }

        private void updateVolumesCapacity()
        {
            // Free space is capacity minus used and protected bytes. For example, capacity 1000,
            // used 600 and protected 100 give 300 free.
            UpdateSpaceInfo(new SpaceInfo()
            {
                CapacityBytes = Unit.CapacityBytes,
                FreeBytes = Unit.CapacityBytes - (Unit.UsedBytes + Unit.UsedBytesProtected),
            });
        }

        public override IBaseObjectEditor GetEditor(IWinFormsControlsFactory winFormsControlsFactory)
        {
            return winFormsControlsFactory.CreateUsedArchiveBlockVolumeEditor();
        }

        /// <summary>
        /// Encryption requires three things: a block file system, a key property exposed by the
        /// unit, and a license that allows volume encryption.
        /// </summary>
        public bool EncryptionAllowed() => FileSystemType == EArchiveFileSystemType.Block && HasProperty(PropertyName.AesKeyHex) && DependencyInjector.ServiceLocator.GetInstance<ILicenseTypeService>().IsStorageVolumeEncryptionAvailable;

        /// <summary>
        /// Unlike ResetProperties, this resets only the base properties, not the unit's.
        /// ServerReadOnly then takes the freshly read ReadOnly value.
        /// </summary>
        private void resetDescriptorProperties()
        {
            if (IsUpdating)
            {
                return;
            }

            base.ResetProperties();

            ServerReadOnly = ReadOnly;
        }

        protected override IList<PropertyDescriptor> GetObjectPropertiesCollection()
        {
            throw new NotSupportedException();
        }

        protected override void CreateProperties(DynamicData.SourceCache<PropertyDescriptorWrapper, PropertyName> cache)
        {
            cache.Edit((updater) =>
            {
                // The cache holds the unit's own property wrappers.
                Unit.Properties.ForEach(updater.AddOrUpdate);
            });

            RaisePropertiesInitialized();
            // ServerReadOnly must be set first because the volume size lock reads it.
            initServerReadOnly(cache);
            updateVolumeSizeReadOnlyState(cache);
        }

        private void initServerReadOnly(DynamicData.SourceCache<PropertyDescriptorWrapper, PropertyName> cache)
        {
            PropertyDescriptorWrapper readOnlyProperty = cache.Lookup(PropertyName.ReadOnly).ValueOrDefault();
            // A missing ReadOnly property or a value that is not a bool counts as false.
            ServerReadOnly = readOnlyProperty?.Value is bool value && value;
        }

        private void updateVolumeSizeReadOnlyState(DynamicData.SourceCache<PropertyDescriptorWrapper, PropertyName> cache)
        {
            if (!IsVolumeSizeEditable)
            {
                return;
            }

            // This applies only to block volumes whose size property is a unit property. The size
            // is locked while the server marks the volume read-only.
            if (cache.Lookup(PropertyName.VolumeSize).ValueOrDefault()?.WrappedProperty is UnitPropertyDescriptor volumeProperty)
            {
                volumeProperty.SetDynamicReadOnly(ServerReadOnly);
            }
        }

        protected override EditingStatus HasChanges()
        {
            EditingStatus status = base.HasChanges();

            if (status == EditingStatus.Invalid)
            {
                return status;
            }

            // A pending format counts as a change even without property edits, but an invalid
            // status still wins.
            if (ShouldBeFormatted)
            {
                return EditingStatus.Changed;
            }

            return status;
        }

        protected override void UpdateSpaceInfo(SpaceInfo spaceInfo)
        {
            // A root-folder volume reports free 0 and used equal to its capacity, keeps the raw
            // figures in DiskSpaceInfo, and skips the base calculation.
            if (FileType == ArchiveFileType.RootFolder)
            {
                FreeSpace = 0;
                UsedSpace = CapacityBytes;
                DiskSpaceInfo = spaceInfo;
                return;
            }

            base.UpdateSpaceInfo(spaceInfo);
        }

        private string getVolumeName(IArchiveVolumeUnitTypeDescriptor unit, FileInfo rootFolder)
        {
            if (rootFolder != null)
            {
                // A local folder with a name uses that name. SMB shares and nameless folders use
                // the path with all trailing slashes trimmed, so "\\server\share\" becomes
                // "\\server\share".
                return !rootFolder.IsSmbShare && !rootFolder.Name.IsNullOrEmpty() ? rootFolder.Name
                                                                                  : rootFolder.Path.TrimEnd('\\', '/');// Trim possible ending slash for samba shares
            }

            // Without a root folder, the name is the archive file's parent path, then the
            // directory part of DisplayId. DisplayId itself is used only when both are null.
            return File.ParentPath ?? global::System.IO.Path.GetDirectoryName(unit.DisplayId) ?? unit.DisplayId;
        }
    }
}
