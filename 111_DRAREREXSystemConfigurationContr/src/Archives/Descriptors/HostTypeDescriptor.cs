/*
 * Builds the list of property descriptors that a property grid shows for a host in the archive
 * configuration dialog. The constructor takes the host file system's total space once, and the
 * size helpers combine that stored total with archive sizes and free space read fresh on each
 * call. GetObjectPropertiesCollection first emits, in one category, the host name, the disk,
 * archive, available and used sizes, and one entry per archive. It then emits, in a second
 * category, one volume entry per folder and per file, skipping CD-ROM drives and empty names. All
 * sizes are formatted as gigabytes through UnitsConverter.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Attributes;
using garvito.ngp.BusinessLayer;
using Resources = DRAREREX.Framework.UI.LocalizableResources.StringResources;
using DependencyInjector = DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.System.Configuration.Controllers.Archives.Descriptors
{
    public partial class HostTypeDescriptor : BaseArchiveDescriptor
    {
        /// <summary>
        /// These fixed strings, not the localized captions, are the names given to each
        /// ValuePropertyDescriptor; the localized caption goes in through
        /// GetAttributeListForProperty instead.
        /// </summary>
        public const string USED_SIZE_PROPERTY_DESCRIPTOR_NAME = "Used size";
        public const string AVAILABLE_SIZE_PROPERTY_DESCRIPTOR_NAME = "AVAILABLE SIZE";
        public const string ARCHIVES_SIZE_PROPERTY_DESCRIPTOR_NAME = "Archives size";
        public const string DISKS_SIZE_PROPERTY_DESCRIPTOR_NAME = "Disks size";
        public const string HOST_NAME_PROPERTY_DESCRIPTOR_NAME = "Host name";

        private readonly IHost _host;
        /// <summary>
        /// Captured once in the constructor, so the disk size and used space keep this value even
        /// if the file system changes later, while free space and archive sizes are read again each
        /// time.
        /// </summary>
        private readonly long _totalSpaceOfHostFileSystem;

        public HostTypeDescriptor(IHost host)
            : base(false, host)
        {
            _host = host;
            _totalSpaceOfHostFileSystem = host.FileSystem.GetTotalSpaceForChildren();
            
            // Runs after both fields are set, so any property building it triggers can read them.
            InitializePropertyDescriptors();
        }

        internal long CalculateUsedSpaceInBytesFor(IHost host)
        {
            long totalArchiveSize = GetArchivesSizeInBytesFor(host);
            long freeSpace = host.FileSystem.GetFreeSpaceForChildren();

            // The part of the disks not taken by archives or free space. Example: 1000 GB total,
            // 600 GB of archives and 300 GB free give 100 GB used.
            return _totalSpaceOfHostFileSystem - totalArchiveSize - freeSpace;
        }

        /// <summary>
        /// Static and independent of the stored total; it sums GetSizeInBytes over every archive of
        /// the given host and returns 0 when there are none.
        /// </summary>
        internal static long GetArchivesSizeInBytesFor(IHost host)
        {
            long totalArchiveSize = 0;
            foreach (IArchive archive in host.Archives)
            {
                totalArchiveSize += archive.GetSizeInBytes();
            }

            return totalArchiveSize;
        }

        internal static string GetVolumeInformationFor(RemoteFolder folder)
        {
            return getVolumeInformationString(folder.GetTotalSpace(), folder.GetFreeSpace());
        }

        internal static string GetVolumeInformationFor(RemoteFile file)
        {
            long totalSpace = file.GetSize();

            // A file volume reports its whole size as free when writable and nothing as free
            // otherwise, so a 500 GB file shows 500 of 500 when writable and 0 of 500 when not.
            long freeSpace = file.GetPermissions().IsWritable() ? totalSpace : 0;

            return getVolumeInformationString(totalSpace, freeSpace);
        }

        private static string getVolumeInformationString(long totalSpace, long freeSpace)
        {
            // Free space is passed first and total space second to the localized format.
            return StringResources.ArchiveConfigurationDialog_HostTypeDescriptor_VolumeInformationValueFormat(
                UnitsConverter.FormatSizeAsGigabytes((ulong)freeSpace),
                UnitsConverter.FormatSizeAsGigabytes((ulong)totalSpace));
        }

        protected override global::System.Collections.Generic.IList<PropertyDescriptor> GetObjectPropertiesCollection()
        {
            base.GetObjectPropertiesCollection();

            global::System.Collections.Generic.IList<PropertyDescriptor> propertiesList = 
                new global::System.Collections.Generic.List<PropertyDescriptor>();

            // The host-level entries share this category, and the per-volume entries below use a
            // second one.
            string category = Resources
                .ArchiveConfigurationDialog_HostTypeDescriptor_Caption; // the older BasicInformationGroupTitle

            // The insertion order here is the order of the list: host name, disks, archives,
            // available, used, then one size entry per archive.
            propertiesList.Add(getHostNamePropertyDescriptor(category));

            propertiesList.Add(getDisksSizePropertyDescriptor(category));
            propertiesList.Add(getArchivesSizePropertyDescriptor(category));
            propertiesList.Add(getAvailableSizePropertyDescriptor(category));
            propertiesList.Add(getUsedSizePropertyDescriptor(category));

            // Each archive gets a size entry, tinted with its display color through the editor and
            // color attributes added in getArchiveSizePropertyDescriptor.
            foreach (IArchive archive in _host.Archives)
            {
                propertiesList.Add(getArchiveSizePropertyDescriptor(category, archive));
            }

            category = StringResources
                .ArchiveConfigurationDialog_HostTypeDescriptor_VolumesInformation; // the older VolumeInformationGroupTitle
            
            // Folders are listed before files, and a null result means the volume was skipped, so
            // nothing is added for it.
            foreach (RemoteFolder folder in _host.FileSystem.GetFolders())
            {
                PropertyDescriptor folderVolumeInformation = getVolumeInformationPropertyDescriptor(category, folder);

                if (folderVolumeInformation != null)
                {
                    propertiesList.Add(folderVolumeInformation);
                }
            }
            foreach (RemoteFile file in _host.FileSystem.GetFiles())
            {
                PropertyDescriptor fileVolumeInformation = getVolumeInformationPropertyDescriptor(category, file);

                if (fileVolumeInformation != null)
                {
                    propertiesList.Add(fileVolumeInformation);
                }
            }

            return propertiesList;
        }

        private PropertyDescriptor getVolumeInformationPropertyDescriptor(string category, RemoteFolder folder)
        {
            // CD-ROM drives are left out quietly, without going through Guard.
            if (folder.IsCdRomDrive())
            {
                return null;
            }

            string folderName = folder.GetName();
            // An empty name is reported through Guard.LogAndFail; if that returns, the null result
            // makes the caller skip this volume.
            if (folderName == String.Empty)
            {
                Guard.LogAndFail("[HostTypeDescriptor]: Cannot create VolumeInformationPropertyDescriptor for empty folder name.");
                return null;
            }

            var propertyName = Resources.ArchiveConfigurationDialog_HostTypeDescriptor_VolumeNamePropertyFormat(folderName);
            var propertyDescription = StringResources.ArchiveConfigurationDialog_HostTypeDescriptor_VolumeNamePropertyDescriptor;

            var attributes = GetAttributeListForProperty(propertyName, category, propertyDescription, true);

            // The raw folder name names the descriptor, while the formatted localized name goes
            // into the attributes.
            return new ValuePropertyDescriptor(folderName, GetVolumeInformationFor(folder), attributes.ToArray());
        }

        /// <summary>
        /// Follows the same rules as the folder overload, but the volume figures come from the
        /// file's size and write permission.
        /// </summary>
        private PropertyDescriptor getVolumeInformationPropertyDescriptor(string category, RemoteFile file)
        {
            if (file.IsCdRomDrive())
            {
                return null;
            }

            string fileName = file.GetName();
            if (fileName == String.Empty)
            {
                Guard.LogAndFail("[HostTypeDescriptor]: Cannot create VolumeInformationPropertyDescriptor for empty file name.");
                return null;
            }

            var propertyName = Resources.ArchiveConfigurationDialog_HostTypeDescriptor_VolumeNamePropertyFormat(fileName);
            var propertyDescription = Resources.ArchiveConfigurationDialog_HostTypeDescriptor_VolumeNamePropertyDescriptor;

            var attributes = GetAttributeListForProperty(propertyName, category, propertyDescription, true);

            return new ValuePropertyDescriptor(fileName, GetVolumeInformationFor(file), attributes.ToArray());
        }
        
        private PropertyDescriptor getArchiveSizePropertyDescriptor(string category, IArchive archive)
        {
            // Resolved from the service locator on every call, which means once per archive while
            // the list is built.
            IObjectNamingService objectNamingService = DependencyInjector.ServiceLocator.GetInstance<IObjectNamingService>();

            string propertyName = objectNamingService.GetDisplayName(archive);
            // Falls back to the archive's own DisplayName when the naming service gives null or an
            // empty string.
            if (string.IsNullOrEmpty(propertyName))
            {
                propertyName = archive.DisplayName;
            }

            var attributes = GetAttributeListForProperty(
                propertyName,
                category,
                Resources.HostTypeDescriptor_ExistingArchiveSize_Description, true);

            attributes.Add(new EditorAttribute(typeof(ArchiveColorTypeEditor), typeof(UITypeEditor)));
            attributes.Add(new ColorAttribute(archive.DisplayColor));

            // GetSizeInBytes is read again here, separately from the sum taken for the
            // archives-size entry.
            string archiveSize = UnitsConverter.FormatSizeAsGigabytes((ulong)archive.GetSizeInBytes());

            return new ValuePropertyDescriptor(propertyName, archiveSize, attributes.ToArray());
        }

        private PropertyDescriptor getUsedSizePropertyDescriptor(string category)
        {
            string propertyName = StringResources.ArchiveConfigurationDialog_HostTypeDescriptor_UsedSizeProperty;
            string propertyDescription = StringResources.
                    ArchiveConfigurationDialog_HostTypeDescriptor_UsedSizePropertyDescriptor;

            var attributes = GetAttributeListForProperty(propertyName, category, propertyDescription, true);

            // Goes through CalculateUsedSpaceInBytesFor, so archives and free space are read anew
            // while the total is the value stored by the constructor.
            string usedSpace = UnitsConverter.FormatSizeAsGigabytes((ulong)CalculateUsedSpaceInBytesFor(_host));

            return new ValuePropertyDescriptor(USED_SIZE_PROPERTY_DESCRIPTOR_NAME, usedSpace, attributes.ToArray());
        }

        private PropertyDescriptor getAvailableSizePropertyDescriptor(string category)
        {
            string propertyName = StringResources.ArchiveConfigurationDialog_HostTypeDescriptor_AvailableArchivesSize; // the older AvailableSizeProperty
            string propertyDescription = StringResources.
                    ArchiveConfigurationDialog_HostTypeDescriptor_AvailableSizePropertyDescriptor;

            var attributes = GetAttributeListForProperty(propertyName, category, propertyDescription, true);

            // The available figure is the file system's free space as reported, not the total
            // minus the archives.
            string freeSpace = UnitsConverter.FormatSizeAsGigabytes((ulong)_host.FileSystem.GetFreeSpaceForChildren());

            return new ValuePropertyDescriptor(AVAILABLE_SIZE_PROPERTY_DESCRIPTOR_NAME, freeSpace, attributes.ToArray());
        }

        private PropertyDescriptor getArchivesSizePropertyDescriptor(string category)
        {
            string propertyName = StringResources.ArchiveConfigurationDialog_HostTypeDescriptor_ArchivesSize; // the older ArchivesSizeProperty
            string propertyDescription = StringResources.
                    ArchiveConfigurationDialog_HostTypeDescriptor_ArchivesSizePropertyDescriptor;

            var attributes =
                GetAttributeListForProperty(propertyName, category, propertyDescription, true);

            // The sum of all archive sizes, computed fresh by GetArchivesSizeInBytesFor.
            string usedSpace = UnitsConverter.FormatSizeAsGigabytes((ulong)GetArchivesSizeInBytesFor(_host));

            return new ValuePropertyDescriptor(ARCHIVES_SIZE_PROPERTY_DESCRIPTOR_NAME, usedSpace, attributes.ToArray());
        }

        private PropertyDescriptor getDisksSizePropertyDescriptor(string category)
        {
            string propertyName = StringResources.ArchiveConfigurationDialog_HostTypeDescriptor_DisksSize; // the older DisksSizeProperty
            string propertyDescription = StringResources.
                    ArchiveConfigurationDialog_HostTypeDescriptor_DisksSizePropertyDescriptor;

            var attributes = GetAttributeListForProperty(propertyName, category, propertyDescription, true);

            // Shows the total stored by the constructor rather than a fresh reading.
            string diskSpace = UnitsConverter.FormatSizeAsGigabytes((ulong)_totalSpaceOfHostFileSystem);

            return new ValuePropertyDescriptor(DISKS_SIZE_PROPERTY_DESCRIPTOR_NAME, diskSpace, attributes.ToArray()); 
        }

        private PropertyDescriptor getHostNamePropertyDescriptor(string category)
        {
            string propertyName = StringResources.ArchiveConfigurationDialog_HostTypeDescriptor_HostNameProperty;
            string propertyDescription = Resources.
                    ArchiveConfigurationDialog_HostTypeDescriptor_HostNamePropertyDescriptor;

            var attributes = GetAttributeListForProperty(propertyName, category, propertyDescription, true);

            // The value is the host's current name.
            return new ValuePropertyDescriptor(HOST_NAME_PROPERTY_DESCRIPTOR_NAME,  _host.Name, attributes.ToArray());
        }
    }
}
