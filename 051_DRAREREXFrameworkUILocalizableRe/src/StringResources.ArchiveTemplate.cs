#pragma warning disable 1591
namespace DRAREREX.Framework.UI.LocalizableResources {

    // Keys the older archive template editor (053's ArchiveTemplateEditor) reads that no other part of this class
    // declared.
    public partial class StringResources {
        public static string ArchiveTemplateEditor_LocalArchive {
            get {
                return ResourceManager.GetString("ArchiveTemplateEditor_LocalArchive", _resourceCulture);
            }
        }

        public static string ArchiveTemplateEditor_RemoteArchive {
            get {
                return ResourceManager.GetString("ArchiveTemplateEditor_RemoteArchive", _resourceCulture);
            }
        }
    }
}
