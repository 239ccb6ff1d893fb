namespace DRAREREX.System.Configuration.Controllers.Archives.Descriptors
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.ComponentModel;

    using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog;
    using DRAREREX.Framework.UI.LocalizableResources;
    using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;

    using garvito.ngp.BusinessLayer;

    /// <summary>
    /// The row builders of the older archive grid (111's ArchiveVolumePropertyDescriptorCreator makes the rows of one disk
    /// or file of the host with them): every row is named after its category (one a disk) or its disk, and carries the
    /// default attributes.
    /// </summary>
    public abstract partial class BaseArchiveDescriptor
    {
        /// <summary>
        /// The older descriptors over a business object of garvito.ngp.BusinessLayer (HostTypeDescriptor over a host):
        /// no configuration unit, so no volumes of their own.
        /// </summary>
        protected BaseArchiveDescriptor(bool isCreating, object wrappedObject)
            : base(isCreating, wrappedObject)
        {
        }

        /// <summary>
        /// The name shown, the category, the description and the read-only flag of an older descriptor's row.
        /// </summary>
        protected static List<Attribute> GetAttributeListForProperty(string displayName, string category,
            string description, bool isReadOnly)
        {
            return new List<Attribute>
                {
                    new DisplayNameAttribute(displayName),
                    new CategoryAttribute(category),
                    new DescriptionAttribute(description),
                    new ReadOnlyAttribute(isReadOnly)
                };
        }

        /// <summary>
        /// The name shown, the category, the description, the read-only flag and the order of a grid row.
        /// </summary>
        public static List<Attribute> CreateDefaultAttributes(string displayName, string category, string description,
            bool isReadOnly, int order)
        {
            return new List<Attribute>
                {
                    new DisplayNameAttribute(displayName),
                    new CategoryAttribute(category),
                    new DescriptionAttribute(description),
                    new ReadOnlyAttribute(isReadOnly),
                    new PropertyOrderAttribute(order)
                };
        }

        /// <summary>
        /// The row of the volume's type (file or whole disk): the types offered follow the disk's permissions and
        /// whether it can hold files (ArchiveFileTypeConverter).
        /// </summary>
        public static PartitionTypePropertyDescriptor GetPartitionTypePropertyDescriptor(ArchiveFileType fileType,
            string diskName, string category, int order, FSPermissions permissions, string volume, bool canContainFiles,
            bool isReadOnly)
        {
            var name = StringResources.ArchiveTypeDescriptor_PartitionTypeProperty_Text;
            var attributes = CreateDefaultAttributes(name, category,
                StringResources.ArchiveTypeDescriptor_PartitionTypeProperty_Descriptions, isReadOnly, order);
            attributes.Add(new RemoteFilePermissionAttribute(permissions, volume, canContainFiles));
            attributes.Add(new TypeConverterAttribute(typeof(ArchiveFileTypeConverter)));
            return new PartitionTypePropertyDescriptor(diskName + name, fileType, attributes.ToArray());
        }

        /// <summary>
        /// The row of the disk's free space.
        /// </summary>
        public static DiskFreeSpacePropertyDescriptor GetDiskFreeSpacePropertyDescriptor(long diskFreeSpace,
            string category, int order, bool isReadOnly)
        {
            var name = StringResources.ArchiveTypeDescriptor_FreeSizeProperty_Text;
            var attributes = CreateDefaultAttributes(name, category,
                StringResources.ArchiveTypeDescriptor_FreeSizeProperty_Descriptions, isReadOnly, order);
            return new DiskFreeSpacePropertyDescriptor(category + name, diskFreeSpace, attributes.ToArray());
        }

        /// <summary>
        /// The row of the archive's size on the disk: empty at first, at most the disk's free space, editable for a
        /// file volume only (ArchiveSizePropertyDescriptor reads the type row).
        /// </summary>
        public static ArchiveSizePropertyDescriptor GetArchiveSizePropertyDescriptor(long diskFreeSpace, string category,
            int order, PartitionTypePropertyDescriptor partitionTypeProperty, string diskName)
        {
            var name = StringResources.ArchiveTypeDescriptor_SizeProperty_Text;
            var attributes = CreateDefaultAttributes(name, category,
                StringResources.ArchiveTypeDescriptor_SizeProperty_Descriptions, false, order);
            return new ArchiveSizePropertyDescriptor(diskName + name, 0, diskFreeSpace, attributes.ToArray(),
                partitionTypeProperty);
        }

        /// <summary>
        /// The row of the volume itself: the file on the disk (rootFolder) or the file given, following the type,
        /// size and free-space rows of its disk.
        /// </summary>
        public static VolumePropertyDescriptor GetVolumeProperty(RemoteFolder rootFolder, RemoteFile file,
            string category, PartitionTypePropertyDescriptor partitionTypeProperty,
            ArchiveSizePropertyDescriptor archiveSizeProperty, DiskFreeSpacePropertyDescriptor diskFreeSpaceProperty,
            int order)
        {
            var name = StringResources.ArchiveTypeDescriptor_FileName_Text;
            var attributes = CreateDefaultAttributes(name, category,
                StringResources.ArchiveTypeDescriptor_FileName_Description, false, order);
            attributes.Add(new TypeConverterAttribute(typeof(RemoteFileTypeConverter)));
            return new VolumePropertyDescriptor(category + name, rootFolder, file, partitionTypeProperty,
                archiveSizeProperty, diskFreeSpaceProperty, attributes.ToArray());
        }

        /// <summary>
        /// The row that tells whether the volume is formatted when the archive is made.
        /// </summary>
        public static VolumeShouldBeFormattedPropertyDescriptor GetVolumeShouldBeFormattedPropertyDescriptor(
            bool shouldBeFormatted, string category, int order, bool isReadOnly,
            ArchiveSizePropertyDescriptor archiveSizeProperty, VolumePropertyDescriptor volumeProperty)
        {
            var name = StringResources.ArchiveTypeDescriptor_VolumeShouldBeFormattedProperty_Text;
            var attributes = CreateDefaultAttributes(name, category,
                StringResources.ArchiveTypeDescriptor_VolumeShouldBeFormattedProperty_Descriptions, isReadOnly, order);
            return new VolumeShouldBeFormattedPropertyDescriptor(category + name, shouldBeFormatted, archiveSizeProperty,
                volumeProperty, attributes.ToArray());
        }
    }
}
