#pragma warning disable 1591
namespace DRAREREX.Framework.UI.LocalizableResources {

    // Keys the older camera page's panomorph and video-buffer groups (111 PanomorphProperties, VideoBufferProperties)
    // read that no other part of this class declared.
    public partial class StringResources {
        public static string HostableTypeDescriptor_Panomorph_CategoryAttribute_Name {
            get {
                return ResourceManager.GetString("HostableTypeDescriptor_Panomorph_CategoryAttribute_Name", _resourceCulture);
            }
        }

        public static string HostableTypeDescriptor_VideoBuffer_CategoryAttribute_Name {
            get {
                return ResourceManager.GetString("HostableTypeDescriptor_VideoBuffer_CategoryAttribute_Name", _resourceCulture);
            }
        }

        public static string HostableTypeDescriptor_VideoBuffer_Size {
            get {
                return ResourceManager.GetString("HostableTypeDescriptor_VideoBuffer_Size", _resourceCulture);
            }
        }
    }
}
