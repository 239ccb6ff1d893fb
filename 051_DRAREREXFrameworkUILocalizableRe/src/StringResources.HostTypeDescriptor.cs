#pragma warning disable 1591
namespace DRAREREX.Framework.UI.LocalizableResources {

    // Keys the older host descriptor of the archives tab (111's Archives/Descriptors/HostTypeDescriptor) reads that no
    // other part of this class declared.
    public partial class StringResources {
        public static string ArchiveConfigurationDialog_HostTypeDescriptor_HostNameProperty {
            get {
                return ResourceManager.GetString("ArchiveConfigurationDialog_HostTypeDescriptor_HostNameProperty", _resourceCulture);
            }
        }

        public static string ArchiveConfigurationDialog_HostTypeDescriptor_HostNamePropertyDescriptor {
            get {
                return ResourceManager.GetString("ArchiveConfigurationDialog_HostTypeDescriptor_HostNamePropertyDescriptor", _resourceCulture);
            }
        }

        public static string ArchiveConfigurationDialog_HostTypeDescriptor_UsedSizeProperty {
            get {
                return ResourceManager.GetString("ArchiveConfigurationDialog_HostTypeDescriptor_UsedSizeProperty", _resourceCulture);
            }
        }

        public static string ArchiveConfigurationDialog_HostTypeDescriptor_UsedSizePropertyDescriptor {
            get {
                return ResourceManager.GetString("ArchiveConfigurationDialog_HostTypeDescriptor_UsedSizePropertyDescriptor", _resourceCulture);
            }
        }

        public static string ArchiveConfigurationDialog_HostTypeDescriptor_AvailableSizePropertyDescriptor {
            get {
                return ResourceManager.GetString("ArchiveConfigurationDialog_HostTypeDescriptor_AvailableSizePropertyDescriptor", _resourceCulture);
            }
        }

        public static string ArchiveConfigurationDialog_HostTypeDescriptor_ArchivesSizePropertyDescriptor {
            get {
                return ResourceManager.GetString("ArchiveConfigurationDialog_HostTypeDescriptor_ArchivesSizePropertyDescriptor", _resourceCulture);
            }
        }

        public static string ArchiveConfigurationDialog_HostTypeDescriptor_DisksSizePropertyDescriptor {
            get {
                return ResourceManager.GetString("ArchiveConfigurationDialog_HostTypeDescriptor_DisksSizePropertyDescriptor", _resourceCulture);
            }
        }

        public static string ArchiveConfigurationDialog_HostTypeDescriptor_VolumeNamePropertyDescriptor {
            get {
                return ResourceManager.GetString("ArchiveConfigurationDialog_HostTypeDescriptor_VolumeNamePropertyDescriptor", _resourceCulture);
            }
        }

        public static string ArchiveConfigurationDialog_HostTypeDescriptor_VolumeNamePropertyFormat(object arg0) {
            return string.Format(_resourceCulture, ResourceManager.GetString("ArchiveConfigurationDialog_HostTypeDescriptor_VolumeNameProperty", _resourceCulture), arg0);
        }

        public static string ArchiveConfigurationDialog_HostTypeDescriptor_VolumeInformationValueFormat(object arg0, object arg1) {
            return string.Format(_resourceCulture, ResourceManager.GetString("ArchiveConfigurationDialog_HostTypeDescriptor_VolumeInformationValue", _resourceCulture), arg0, arg1);
        }
    }
}
