#pragma warning disable 1591
namespace DRAREREX.Framework.UI.LocalizableResources {

    // Keys the comment chain (133 VideoChannel/Comment, PrivacyMaskSettingsDialog, the comment search rule) and 133's older rule views read that no other part of this class declared.
    public partial class StringResources {
        public static string CommentDialog_AddComment {
            get {
                return ResourceManager.GetString("CommentDialog_AddComment", _resourceCulture);
            }
        }

        public static string CommentDialog_AddCommentToAllArchives {
            get {
                return ResourceManager.GetString("CommentDialog_AddCommentToAllArchives", _resourceCulture);
            }
        }

        public static string CommentDialog_AddPrimitivePoint {
            get {
                return ResourceManager.GetString("CommentDialog_AddPrimitivePoint", _resourceCulture);
            }
        }

        public static string CommentDialog_AttentionRemoveMessage {
            get {
                return ResourceManager.GetString("CommentDialog_AttentionRemoveMessage", _resourceCulture);
            }
        }

        public static string CommentDialog_BackgroundTransparency {
            get {
                return ResourceManager.GetString("CommentDialog_BackgroundTransparency", _resourceCulture);
            }
        }

        public static string CommentDialog_Confidentional {
            get {
                return ResourceManager.GetString("CommentDialog_Confidentional", _resourceCulture);
            }
        }

        public static string CommentDialog_MosaicMask {
            get {
                return ResourceManager.GetString("CommentDialog_MosaicMask", _resourceCulture);
            }
        }

        public static string CommentDialog_PrimitivePointHeader {
            get {
                return ResourceManager.GetString("CommentDialog_PrimitivePointHeader", _resourceCulture);
            }
        }

        public static string CommentDialog_Priority {
            get {
                return ResourceManager.GetString("CommentDialog_Priority", _resourceCulture);
            }
        }

        public static string CommentDialog_Protect {
            get {
                return ResourceManager.GetString("CommentDialog_Protect", _resourceCulture);
            }
        }

        public static string CommentDialog_Role {
            get {
                return ResourceManager.GetString("CommentDialog_Role", _resourceCulture);
            }
        }

        public static string ClientConfigurationConfiguration_ColumnDelete {
            get {
                return ResourceManager.GetString("ClientConfigurationConfiguration_ColumnDelete", _resourceCulture);
            }
        }

        public static string ArchiveFragmentsSearch_CommentsMode_EnterTextMessage {
            get {
                return ResourceManager.GetString("ArchiveFragmentsSearch_CommentsMode_EnterTextMessage", _resourceCulture);
            }
        }
    }
}
