using System;
using System.Collections.Generic;
using Norvivio.Bl.Config;
using DynamicData;
using DynamicData.Kernel;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using PropertyDescriptor = System.ComponentModel.PropertyDescriptor;

namespace DRAREREX.System.Configuration.Controllers.Archives.Descriptors
{
    /// <summary>
    /// A domestic volume the user adds to an archive in a free root folder (BaseArchiveDescriptor.CreateNewDomesticVolume):
    /// its properties are those the node's volume factory asks for, and saving the archive makes the volume unit from
    /// them. A new file is always formatted; a file that already exists may be kept as it is.
    /// </summary>
    public sealed class UnusedArchiveDomesticVolumeDescriptor : BaseArchiveDomesticVolumeDescriptor, IUnusedArchiveDomesticVolume, IUnitPropertyDescriptorFactoryMethod
    {
        private readonly IArchiveVolumeUnitFactory _volumeUnitFactory;
        private readonly UnitPropertyDescriptorFactoryMethod _propertyDescriptorFactoryMethod;

        public UnusedArchiveDomesticVolumeDescriptor(IBaseArchiveTypeDescriptor archiveDescriptor,
                                                     IArchiveVolumeUnitFactory volumeUnitFactory,
                                                     FileInfo rootFolder,
                                                     SpaceInfo spaceInfo)
            : base(rootFolder, archiveDescriptor, null, null)
        {
            _volumeUnitFactory = volumeUnitFactory;
            _propertyDescriptorFactoryMethod = new UnitPropertyDescriptorFactoryMethod(this);
            // The editor shows, and saving sends, the factory's properties from the start.
            AcquireProperties();

            // Named as the volumes in use: SMB shares and unnamed folders by their path, without a trailing slash.
            Name = !rootFolder.IsSmbShare && !rootFolder.Name.IsNullOrEmpty() ? rootFolder.Name : rootFolder.Path.TrimEnd('\\', '/');
            FileType = IsRawDisk ? ArchiveFileType.Partition : ArchiveFileType.File;
            ShouldBeFormatted = true;

            if (spaceInfo != null)
            {
                UpdateSpaceInfo(spaceInfo);
            }
        }

        public event EventHandler StoragePropertiesChanged;

        /// <summary>
        /// The server gives the id when it makes the volume.
        /// </summary>
        public override string VolumeId => null;

        public IBaseObjectDescriptor ConnectionParams =>
            this[PropertyName.ConnectionParams].ValueOrDefault()?.WrappedProperty.As<UnitPropertyDescriptor>()?.ExpandableTypeDescriptor;

        public bool IsRawDisk => RootFolder.Type == EFileType.BlockDevice;

        /// <summary>
        /// The size of the chosen file when it already exists; 0 for a file still to be made.
        /// </summary>
        public ulong ExistingFileSize => File?.SizeBytes ?? 0;

        public bool CanChangeFormatting => ExistingFileSize > 0;

        /// <summary>
        /// The key is set when the volume is formatted.
        /// </summary>
        public bool CanChangeEncryption => ShouldBeFormatted;

        public bool WarnUserAboutVolumeFormatting => ShouldBeFormatted && (IsRawDisk || ExistingFileSize > 0);

        public override bool ShouldBeFormatted
        {
            get => base.ShouldBeFormatted;
            set
            {
                base.ShouldBeFormatted = value;
                if (HasProperty(PropertyName.Format))
                {
                    SetPropertyValue(PropertyName.Format, value);
                }

                UpdateEditingStatus();
            }
        }

        /// <summary>
        /// The file the volume is made in; one that does not exist yet has to be formatted.
        /// </summary>
        public override FileInfo File
        {
            get => base.File;
            set
            {
                base.File = value;
                if (HasProperty(PropertyName.Volume))
                {
                    SetPropertyValue(PropertyName.Volume, value?.Path);
                }

                if (!CanChangeFormatting)
                {
                    ShouldBeFormatted = true;
                }
            }
        }

        public bool EncryptionAllowed() => FileSystemType == EArchiveFileSystemType.Block && HasProperty(PropertyName.AesKeyHex) && ServiceLocator.GetInstance<ILicenseTypeService>().IsStorageVolumeEncryptionAvailable;

        public override IBaseObjectEditor GetEditor(IWinFormsControlsFactory winFormsControlsFactory)
        {
            return winFormsControlsFactory.CreateUnusedArchiveBlockVolumeEditor();
        }

        public PropertyDescriptor CreatePropertyDescriptor(Norvivio.Bl.Config.PropertyDescriptor property, List<Attribute> attributes = null)
        {
            return _propertyDescriptorFactoryMethod.CreatePropertyDescriptor(property, attributes ?? new List<Attribute>());
        }

        protected override void CreateProperties(SourceCache<PropertyDescriptorWrapper, PropertyName> cache)
        {
            cache.Edit(updater =>
            {
                _volumeUnitFactory.GetUnitProperties(FileSystemType, ArchiveDescriptor.Schema).ForEach(property =>
                {
                    // The factory's defaults give way to what the descriptor already holds.
                    if (property.Id == PropertyName.Format)
                    {
                        property.ValueBool = ShouldBeFormatted;
                    }

                    AddObjectProperty(updater, CreatePropertyDescriptor(property));
                });
            });

            RaisePropertiesInitialized();
            StoragePropertiesChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
