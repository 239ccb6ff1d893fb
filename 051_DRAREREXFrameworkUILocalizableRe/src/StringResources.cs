/*
 * Turns fixed key strings into localized text: every static read-only property hands its own name,
 * as a string literal, to ResourceManager.GetString together with the shared _resourceCulture
 * field and returns the result as is. No property keeps a copy of what it read, so each access
 * repeats the lookup and uses whatever value _resourceCulture holds at that moment. The keys are
 * grouped by prefix, one group per area of the interface, and the only logic in any getter is that
 * single lookup call.
 */
namespace DRAREREX.Framework.UI.LocalizableResources
{
    public partial class StringResources
    {
        /// <summary>
        /// The literal key is the same text as the property name, but the compiler does not link
        /// the two. Renaming this property leaves the lookup key unchanged, and editing the literal
        /// alone makes it ask for a different resource entry.
        /// </summary>
        public static string AutoRuleDescription
        {
            get
            {
                // Nothing between the lookup and the return checks or replaces the result, so
                // callers get exactly what GetString yields for this key and culture and must
                // handle that value themselves.
                return ResourceManager.GetString("AutoRuleDescription", _resourceCulture);
            }
        }

        /// <summary>
        /// AutoRuleSetup and AutoRuleDescription are two independent entries, so translating or
        /// rewording one never changes the other.
        /// </summary>
        public static string AutoRuleSetup
        {
            get
            {
                return ResourceManager.GetString("AutoRuleSetup", _resourceCulture);
            }
        }

        /// <summary>
        /// Keys from here to the ObvetixCloudSetingsEditor group start with
        /// ObvetixCloudConfiguration_. The list is not in strict alphabetical order, because these
        /// keys sit between the AutoRule and BackupTool ones, so find an entry by searching for its
        /// key rather than by its position.
        /// </summary>
        public static string ObvetixCloudConfiguration_ColumnEnable
        {
            get
            {
                return ResourceManager.GetString("ObvetixCloudConfiguration_ColumnEnable", _resourceCulture);
            }
        }

        public static string ObvetixCloudConfiguration_ColumnName
        {
            get
            {
                return ResourceManager.GetString("ObvetixCloudConfiguration_ColumnName", _resourceCulture);
            }
        }

        /// <summary>
        /// The four Column keys (Enable, Name, Port, Prefix) are looked up one at a time. A caller
        /// that needs all four makes four GetString calls, and each call uses the culture as it
        /// stands at its own read.
        /// </summary>
        public static string ObvetixCloudConfiguration_ColumnPort
        {
            get
            {
                return ResourceManager.GetString("ObvetixCloudConfiguration_ColumnPort", _resourceCulture);
            }
        }

        public static string ObvetixCloudConfiguration_ColumnPrefix
        {
            get
            {
                return ResourceManager.GetString("ObvetixCloudConfiguration_ColumnPrefix", _resourceCulture);
            }
        }

        public static string ObvetixCloudConfiguration_ConnectButtonDescription
        {
            get
            {
                return ResourceManager.GetString("ObvetixCloudConfiguration_ConnectButtonDescription", _resourceCulture);
            }
        }

        public static string ObvetixCloudConfiguration_CurrentStatusDescription
        {
            get
            {
                return ResourceManager.GetString("ObvetixCloudConfiguration_CurrentStatusDescription", _resourceCulture);
            }
        }

        public static string ObvetixCloudConfiguration_ServerParamsDescription
        {
            get
            {
                return ResourceManager.GetString("ObvetixCloudConfiguration_ServerParamsDescription", _resourceCulture);
            }
        }

        public static string ObvetixCloudConfiguration_Token
        {
            get
            {
                return ResourceManager.GetString("ObvetixCloudConfiguration_Token", _resourceCulture);
            }
        }

        public static string ObvetixCloudConfiguration_TopDescription
        {
            get
            {
                return ResourceManager.GetString("ObvetixCloudConfiguration_TopDescription", _resourceCulture);
            }
        }

        /// <summary>
        /// This property starts the ObvetixCloudSetingsEditor group, which runs to
        /// StatusServerDisconnected. Its keys are distinct from the ObvetixCloudConfiguration ones
        /// above even where the suffixes read alike, such as ConnectDomain here and
        /// ConnectButtonDescription there.
        /// </summary>
        public static string ObvetixCloudSetingsEditor_AdditionalInformation
        {
            get
            {
                return ResourceManager.GetString("ObvetixCloudSetingsEditor_AdditionalInformation", _resourceCulture);
            }
        }

        public static string ObvetixCloudSetingsEditor_Caption
        {
            get
            {
                // Every key in the ObvetixCloudSetingsEditor group shares the single-"t" spelling,
                // so renaming the group means renaming every resource entry too.
                return ResourceManager.GetString("ObvetixCloudSetingsEditor_Caption", _resourceCulture);
            }
        }

        public static string ObvetixCloudSetingsEditor_CloudUrl
        {
            get
            {
                return ResourceManager.GetString("ObvetixCloudSetingsEditor_CloudUrl", _resourceCulture);
            }
        }

        public static string ObvetixCloudSetingsEditor_ConfigurationError
        {
            get
            {
                return ResourceManager.GetString("ObvetixCloudSetingsEditor_ConfigurationError", _resourceCulture);
            }
        }

        /// <summary>
        /// ConnectDomain and DisconnectDomain each pair with a Progress key. Only one
        /// DomainProgressError key exists, with no connect- or disconnect-specific form.
        /// </summary>
        public static string ObvetixCloudSetingsEditor_ConnectDomain
        {
            get
            {
                return ResourceManager.GetString("ObvetixCloudSetingsEditor_ConnectDomain", _resourceCulture);
            }
        }

        public static string ObvetixCloudSetingsEditor_ConnectDomainProgress
        {
            get
            {
                return ResourceManager.GetString("ObvetixCloudSetingsEditor_ConnectDomainProgress", _resourceCulture);
            }
        }

        public static string ObvetixCloudSetingsEditor_ConnectionError
        {
            get
            {
                return ResourceManager.GetString("ObvetixCloudSetingsEditor_ConnectionError", _resourceCulture);
            }
        }

        public static string ObvetixCloudSetingsEditor_DisconnectDomain
        {
            get
            {
                return ResourceManager.GetString("ObvetixCloudSetingsEditor_DisconnectDomain", _resourceCulture);
            }
        }

        public static string ObvetixCloudSetingsEditor_DisconnectDomainProgress
        {
            get
            {
                return ResourceManager.GetString("ObvetixCloudSetingsEditor_DisconnectDomainProgress", _resourceCulture);
            }
        }

        public static string ObvetixCloudSetingsEditor_DomainProgressError
        {
            get
            {
                return ResourceManager.GetString("ObvetixCloudSetingsEditor_DomainProgressError", _resourceCulture);
            }
        }

        public static string ObvetixCloudSetingsEditor_GetDomainInfo
        {
            get
            {
                return ResourceManager.GetString("ObvetixCloudSetingsEditor_GetDomainInfo", _resourceCulture);
            }
        }

        public static string ObvetixCloudSetingsEditor_ManageDomain
        {
            get
            {
                return ResourceManager.GetString("ObvetixCloudSetingsEditor_ManageDomain", _resourceCulture);
            }
        }

        public static string ObvetixCloudSetingsEditor_ProxyType
        {
            get
            {
                return ResourceManager.GetString("ObvetixCloudSetingsEditor_ProxyType", _resourceCulture);
            }
        }

        /// <summary>
        /// Connection status text is split into four keys, cloud and server each with Connected and
        /// Disconnected. A display showing both statuses therefore reads two of them, one per side.
        /// </summary>
        public static string ObvetixCloudSetingsEditor_StatusCloudConnected
        {
            get
            {
                return ResourceManager.GetString("ObvetixCloudSetingsEditor_StatusCloudConnected", _resourceCulture);
            }
        }

        public static string ObvetixCloudSetingsEditor_StatusCloudDisconnected
        {
            get
            {
                return ResourceManager.GetString("ObvetixCloudSetingsEditor_StatusCloudDisconnected", _resourceCulture);
            }
        }

        public static string ObvetixCloudSetingsEditor_StatusServerConnected
        {
            get
            {
                return ResourceManager.GetString("ObvetixCloudSetingsEditor_StatusServerConnected", _resourceCulture);
            }
        }

        public static string ObvetixCloudSetingsEditor_StatusServerDisconnected
        {
            get
            {
                return ResourceManager.GetString("ObvetixCloudSetingsEditor_StatusServerDisconnected", _resourceCulture);
            }
        }

        /// <summary>
        /// BackupTool keys start here and run through BackupTool_RightsNotEnough. Within them, the
        /// Backup_, Restore_ and Revert_ prefixes group the steps of each of those modes.
        /// </summary>
        public static string BackupTool_Backup_ChooseFolder
        {
            get
            {
                return ResourceManager.GetString("BackupTool_Backup_ChooseFolder", _resourceCulture);
            }
        }

        public static string BackupTool_Backup_ChooseServers
        {
            get
            {
                return ResourceManager.GetString("BackupTool_Backup_ChooseServers", _resourceCulture);
            }
        }

        public static string BackupTool_Backup_InProgress
        {
            get
            {
                return ResourceManager.GetString("BackupTool_Backup_InProgress", _resourceCulture);
            }
        }

        /// <summary>
        /// Backup, Restore and Revert each own an OperationResult_Ok and OperationResult_Failed
        /// pair, so the three modes' outcome texts can be worded and translated separately. A
        /// further mode following this pattern would need both keys.
        /// </summary>
        public static string BackupTool_Backup_OperationResult_Failed
        {
            get
            {
                return ResourceManager.GetString("BackupTool_Backup_OperationResult_Failed", _resourceCulture);
            }
        }

        public static string BackupTool_Backup_OperationResult_Ok
        {
            get
            {
                return ResourceManager.GetString("BackupTool_Backup_OperationResult_Ok", _resourceCulture);
            }
        }

        public static string BackupTool_Backup_PageDescription
        {
            get
            {
                return ResourceManager.GetString("BackupTool_Backup_PageDescription", _resourceCulture);
            }
        }

        /// <summary>
        /// BackupLicense and RestoreLicense are separate entries, so changing one leaves the other
        /// as it was.
        /// </summary>
        public static string BackupTool_BackupLicense
        {
            get
            {
                return ResourceManager.GetString("BackupTool_BackupLicense", _resourceCulture);
            }
        }

        public static string BackupTool_Guide
        {
            get
            {
                return ResourceManager.GetString("BackupTool_Guide", _resourceCulture);
            }
        }

        public static string BackupTool_GuideTooltip
        {
            get
            {
                return ResourceManager.GetString("BackupTool_GuideTooltip", _resourceCulture);
            }
        }

        public static string BackupTool_Header
        {
            get
            {
                return ResourceManager.GetString("BackupTool_Header", _resourceCulture);
            }
        }

        /// <summary>
        /// Eight keys share the Mode_ prefix: five named after actions (Backup, Rename, Restore,
        /// Revert, Select) and three others (DomainName, DomainUnavailable, NumberOfHosts). All of
        /// them are plain lookups that take no arguments.
        /// </summary>
        public static string BackupTool_Mode_Backup
        {
            get
            {
                return ResourceManager.GetString("BackupTool_Mode_Backup", _resourceCulture);
            }
        }

        public static string BackupTool_Mode_DomainName
        {
            get
            {
                return ResourceManager.GetString("BackupTool_Mode_DomainName", _resourceCulture);
            }
        }

        public static string BackupTool_Mode_DomainUnavailable
        {
            get
            {
                return ResourceManager.GetString("BackupTool_Mode_DomainUnavailable", _resourceCulture);
            }
        }

        public static string BackupTool_Mode_NumberOfHosts
        {
            get
            {
                return ResourceManager.GetString("BackupTool_Mode_NumberOfHosts", _resourceCulture);
            }
        }

        public static string BackupTool_Mode_Rename
        {
            get
            {
                return ResourceManager.GetString("BackupTool_Mode_Rename", _resourceCulture);
            }
        }

        public static string BackupTool_Mode_Restore
        {
            get
            {
                return ResourceManager.GetString("BackupTool_Mode_Restore", _resourceCulture);
            }
        }

        public static string BackupTool_Mode_Revert
        {
            get
            {
                return ResourceManager.GetString("BackupTool_Mode_Revert", _resourceCulture);
            }
        }

        public static string BackupTool_Mode_Select
        {
            get
            {
                return ResourceManager.GetString("BackupTool_Mode_Select", _resourceCulture);
            }
        }

        /// <summary>
        /// Apart from Rename_InProgress, the rename keys are not under a Rename_ prefix like the
        /// other modes' steps. They read BackupTool_Rename… directly, as in
        /// BackupTool_RenameServerLabel, so a search for Rename_ alone misses most of them.
        /// </summary>
        public static string BackupTool_Rename_InProgress
        {
            get
            {
                return ResourceManager.GetString("BackupTool_Rename_InProgress", _resourceCulture);
            }
        }

        public static string BackupTool_RenameNotComplete
        {
            get
            {
                return ResourceManager.GetString("BackupTool_RenameNotComplete", _resourceCulture);
            }
        }

        public static string BackupTool_RenameServerDisclaimer
        {
            get
            {
                return ResourceManager.GetString("BackupTool_RenameServerDisclaimer", _resourceCulture);
            }
        }

        public static string BackupTool_RenameServerDisclaimer_CreateBackup_Text
        {
            get
            {
                return ResourceManager.GetString("BackupTool_RenameServerDisclaimer_CreateBackup_Text", _resourceCulture);
            }
        }

        public static string BackupTool_RenameServerLabel
        {
            get
            {
                return ResourceManager.GetString("BackupTool_RenameServerLabel", _resourceCulture);
            }
        }

        public static string BackupTool_RenameServerPage_Description
        {
            get
            {
                return ResourceManager.GetString("BackupTool_RenameServerPage_Description", _resourceCulture);
            }
        }

        public static string BackupTool_RenameServerPage_Header
        {
            get
            {
                return ResourceManager.GetString("BackupTool_RenameServerPage_Header", _resourceCulture);
            }
        }

        public static string BackupTool_RenameServerResultHeader
        {
            get
            {
                return ResourceManager.GetString("BackupTool_RenameServerResultHeader", _resourceCulture);
            }
        }

        /// <summary>
        /// RenameServerStatusOk and RenameServerStatusFailed stand where the other modes have
        /// OperationResult pairs but use different key names. A key built by joining Rename with
        /// _OperationResult_Ok matches no property here.
        /// </summary>
        public static string BackupTool_RenameServerStatusFailed
        {
            get
            {
                return ResourceManager.GetString("BackupTool_RenameServerStatusFailed", _resourceCulture);
            }
        }

        public static string BackupTool_RenameServerStatusOk
        {
            get
            {
                return ResourceManager.GetString("BackupTool_RenameServerStatusOk", _resourceCulture);
            }
        }

        public static string BackupTool_RenameServerWarningLabel
        {
            get
            {
                return ResourceManager.GetString("BackupTool_RenameServerWarningLabel", _resourceCulture);
            }
        }

        /// <summary>
        /// Restore has both ChooseFile and ChooseFolder keys, while Backup has ChooseFolder and
        /// ChooseServers, so the two modes' choose steps do not mirror each other key for key.
        /// </summary>
        public static string BackupTool_Restore_ChooseFile
        {
            get
            {
                return ResourceManager.GetString("BackupTool_Restore_ChooseFile", _resourceCulture);
            }
        }

        public static string BackupTool_Restore_ChooseFolder
        {
            get
            {
                return ResourceManager.GetString("BackupTool_Restore_ChooseFolder", _resourceCulture);
            }
        }

        public static string BackupTool_Restore_InProgress
        {
            get
            {
                return ResourceManager.GetString("BackupTool_Restore_InProgress", _resourceCulture);
            }
        }

        public static string BackupTool_Restore_OperationResult_Failed
        {
            get
            {
                return ResourceManager.GetString("BackupTool_Restore_OperationResult_Failed", _resourceCulture);
            }
        }

        public static string BackupTool_Restore_OperationResult_Ok
        {
            get
            {
                return ResourceManager.GetString("BackupTool_Restore_OperationResult_Ok", _resourceCulture);
            }
        }

        public static string BackupTool_Restore_PageDescription
        {
            get
            {
                return ResourceManager.GetString("BackupTool_Restore_PageDescription", _resourceCulture);
            }
        }

        public static string BackupTool_RestoreLicense
        {
            get
            {
                return ResourceManager.GetString("BackupTool_RestoreLicense", _resourceCulture);
            }
        }

        /// <summary>
        /// Revert has ChooseRevision and a Loading key, and neither Backup nor Restore has a
        /// matching entry.
        /// </summary>
        public static string BackupTool_Revert_ChooseRevision
        {
            get
            {
                return ResourceManager.GetString("BackupTool_Revert_ChooseRevision", _resourceCulture);
            }
        }

        public static string BackupTool_Revert_InProgress
        {
            get
            {
                return ResourceManager.GetString("BackupTool_Revert_InProgress", _resourceCulture);
            }
        }

        public static string BackupTool_Revert_Loading
        {
            get
            {
                return ResourceManager.GetString("BackupTool_Revert_Loading", _resourceCulture);
            }
        }

        public static string BackupTool_Revert_OperationResult_Failed
        {
            get
            {
                return ResourceManager.GetString("BackupTool_Revert_OperationResult_Failed", _resourceCulture);
            }
        }

        public static string BackupTool_Revert_OperationResult_Ok
        {
            get
            {
                return ResourceManager.GetString("BackupTool_Revert_OperationResult_Ok", _resourceCulture);
            }
        }

        public static string BackupTool_Revert_PageDescription
        {
            get
            {
                return ResourceManager.GetString("BackupTool_Revert_PageDescription", _resourceCulture);
            }
        }

        /// <summary>
        /// RightsNotEnough carries no mode prefix, so one text serves every BackupTool reader that
        /// asks for it.
        /// </summary>
        public static string BackupTool_RightsNotEnough
        {
            get
            {
                return ResourceManager.GetString("BackupTool_RightsNotEnough", _resourceCulture);
            }
        }

        /// <summary>
        /// The BackupTool group ends here. BarcodeEvent and BlipEvent each have a ToolTip_Text key
        /// of their own rather than a shared event tooltip key.
        /// </summary>
        public static string BarcodeEvent_ToolTip_Text
        {
            get
            {
                return ResourceManager.GetString("BarcodeEvent_ToolTip_Text", _resourceCulture);
            }
        }

        /// <summary>
        /// The two BaseArchiveEditor keys, FolderAlreadyUsed and InvalidUNCPath, are separate
        /// entries, each with its own text.
        /// </summary>
        public static string BaseArchiveEditor_FolderAlreadyUsed
        {
            get
            {
                return ResourceManager.GetString("BaseArchiveEditor_FolderAlreadyUsed", _resourceCulture);
            }
        }

        public static string BaseArchiveEditor_InvalidUNCPath
        {
            get
            {
                return ResourceManager.GetString("BaseArchiveEditor_InvalidUNCPath", _resourceCulture);
            }
        }

        public static string BaseBoardEditor_HidePanel
        {
            get
            {
                return ResourceManager.GetString("BaseBoardEditor_HidePanel", _resourceCulture);
            }
        }

        public static string BaseBoardEditor_Name
        {
            get
            {
                return ResourceManager.GetString("BaseBoardEditor_Name", _resourceCulture);
            }
        }

        /// <summary>
        /// Apply, Cancel, Remove and Reset each have a ToolTip key under BaseConfigurationDialog,
        /// and NoTreeViewNodeIsSelected follows under the same prefix.
        /// </summary>
        public static string BaseConfigurationDialog_ButtonApply_ToolTip
        {
            get
            {
                return ResourceManager.GetString("BaseConfigurationDialog_ButtonApply_ToolTip", _resourceCulture);
            }
        }

        public static string BaseConfigurationDialog_ButtonCancel_ToolTip
        {
            get
            {
                return ResourceManager.GetString("BaseConfigurationDialog_ButtonCancel_ToolTip", _resourceCulture);
            }
        }

        public static string BaseConfigurationDialog_ButtonRemove_ToolTip
        {
            get
            {
                return ResourceManager.GetString("BaseConfigurationDialog_ButtonRemove_ToolTip", _resourceCulture);
            }
        }

        public static string BaseConfigurationDialog_ButtonReset_ToolTip
        {
            get
            {
                return ResourceManager.GetString("BaseConfigurationDialog_ButtonReset_ToolTip", _resourceCulture);
            }
        }

        public static string BaseConfigurationDialog_NoTreeViewNodeIsSelected
        {
            get
            {
                return ResourceManager.GetString("BaseConfigurationDialog_NoTreeViewNodeIsSelected", _resourceCulture);
            }
        }

        public static string BaseEventFilterEditor_AllEvents
        {
            get
            {
                return ResourceManager.GetString("BaseEventFilterEditor_AllEvents", _resourceCulture);
            }
        }

        /// <summary>
        /// BaseTimeRangeDialog_Period_From and _To are separate from BookmarkList_Period_From and
        /// _To further down. Because the keys differ, rewording one pair leaves the other pair as
        /// it was.
        /// </summary>
        public static string BaseTimeRangeDialog_Period_From
        {
            get
            {
                return ResourceManager.GetString("BaseTimeRangeDialog_Period_From", _resourceCulture);
            }
        }

        public static string BaseTimeRangeDialog_Period_To
        {
            get
            {
                return ResourceManager.GetString("BaseTimeRangeDialog_Period_To", _resourceCulture);
            }
        }

        public static string BlipEvent_ToolTip_Text
        {
            get
            {
                return ResourceManager.GetString("BlipEvent_ToolTip_Text", _resourceCulture);
            }
        }

        public static string BlipSearch_NotificationMessageReportImageDescriptor
        {
            get
            {
                return ResourceManager.GetString("BlipSearch_NotificationMessageReportImageDescriptor", _resourceCulture);
            }
        }

        public static string BoardContainer_EditButton
        {
            get
            {
                return ResourceManager.GetString("BoardContainer_EditButton", _resourceCulture);
            }
        }

        public static string BoardContainer_IdentifyButton
        {
            get
            {
                return ResourceManager.GetString("BoardContainer_IdentifyButton", _resourceCulture);
            }
        }

        /// <summary>
        /// Most Bookmark_ keys up to Bookmark_User_Column_Text end in _Column_Text. The Geometry
        /// keys, the ProtectionStatus state keys and the ShowArchive tooltip in this range do not.
        /// </summary>
        public static string Bookmark_Actions_Column_Text
        {
            get
            {
                return ResourceManager.GetString("Bookmark_Actions_Column_Text", _resourceCulture);
            }
        }

        public static string Bookmark_Category_Column_Text
        {
            get
            {
                return ResourceManager.GetString("Bookmark_Category_Column_Text", _resourceCulture);
            }
        }

        public static string Bookmark_Comment_Column_Text
        {
            get
            {
                return ResourceManager.GetString("Bookmark_Comment_Column_Text", _resourceCulture);
            }
        }

        public static string Bookmark_Created_Column_Text
        {
            get
            {
                return ResourceManager.GetString("Bookmark_Created_Column_Text", _resourceCulture);
            }
        }

        public static string Bookmark_End_Column_Text
        {
            get
            {
                return ResourceManager.GetString("Bookmark_End_Column_Text", _resourceCulture);
            }
        }

        public static string Bookmark_ExportedTime_Column_Text
        {
            get
            {
                return ResourceManager.GetString("Bookmark_ExportedTime_Column_Text", _resourceCulture);
            }
        }

        /// <summary>
        /// There are six Geometry keys: Ellipse, EllipseMask, None, Point, Rectangle and
        /// RectangleMask. Each geometry name has its own property, so another kind would need both
        /// a property here and a resource entry with the same name.
        /// </summary>
        public static string Bookmark_Geometry_Ellipse
        {
            get
            {
                return ResourceManager.GetString("Bookmark_Geometry_Ellipse", _resourceCulture);
            }
        }

        public static string Bookmark_Geometry_EllipseMask
        {
            get
            {
                return ResourceManager.GetString("Bookmark_Geometry_EllipseMask", _resourceCulture);
            }
        }

        public static string Bookmark_Geometry_None
        {
            get
            {
                return ResourceManager.GetString("Bookmark_Geometry_None", _resourceCulture);
            }
        }

        public static string Bookmark_Geometry_Point
        {
            get
            {
                return ResourceManager.GetString("Bookmark_Geometry_Point", _resourceCulture);
            }
        }

        public static string Bookmark_Geometry_Rectangle
        {
            get
            {
                return ResourceManager.GetString("Bookmark_Geometry_Rectangle", _resourceCulture);
            }
        }

        public static string Bookmark_Geometry_RectangleMask
        {
            get
            {
                return ResourceManager.GetString("Bookmark_Geometry_RectangleMask", _resourceCulture);
            }
        }

        public static string Bookmark_ProtectionExpires_Column_Text
        {
            get
            {
                return ResourceManager.GetString("Bookmark_ProtectionExpires_Column_Text", _resourceCulture);
            }
        }

        /// <summary>
        /// ProtectionStatus has one column key plus four state keys (Error, InProgress, Partial,
        /// Protected), each read through its own property.
        /// </summary>
        public static string Bookmark_ProtectionStatus_Column_Text
        {
            get
            {
                return ResourceManager.GetString("Bookmark_ProtectionStatus_Column_Text", _resourceCulture);
            }
        }

        public static string Bookmark_ProtectionStatus_Error_Text
        {
            get
            {
                return ResourceManager.GetString("Bookmark_ProtectionStatus_Error_Text", _resourceCulture);
            }
        }

        public static string Bookmark_ProtectionStatus_InProgress_Text
        {
            get
            {
                return ResourceManager.GetString("Bookmark_ProtectionStatus_InProgress_Text", _resourceCulture);
            }
        }

        public static string Bookmark_ProtectionStatus_Partial_Text
        {
            get
            {
                return ResourceManager.GetString("Bookmark_ProtectionStatus_Partial_Text", _resourceCulture);
            }
        }

        public static string Bookmark_ProtectionStatus_Protected_Text
        {
            get
            {
                return ResourceManager.GetString("Bookmark_ProtectionStatus_Protected_Text", _resourceCulture);
            }
        }

        /// <summary>
        /// ShowArchive has an Action_ToolTip key and a Column_Text key, and the two are independent
        /// entries.
        /// </summary>
        public static string Bookmark_ShowArchive_Action_ToolTip
        {
            get
            {
                return ResourceManager.GetString("Bookmark_ShowArchive_Action_ToolTip", _resourceCulture);
            }
        }

        public static string Bookmark_ShowArchive_Column_Text
        {
            get
            {
                return ResourceManager.GetString("Bookmark_ShowArchive_Column_Text", _resourceCulture);
            }
        }

        public static string Bookmark_Start_Column_Text
        {
            get
            {
                return ResourceManager.GetString("Bookmark_Start_Column_Text", _resourceCulture);
            }
        }

        public static string Bookmark_User_Column_Text
        {
            get
            {
                return ResourceManager.GetString("Bookmark_User_Column_Text", _resourceCulture);
            }
        }

        /// <summary>
        /// BookmarkDialog keys start here. Add, quick add, edit and remove each have a key of their
        /// own rather than one text with a changing verb.
        /// </summary>
        public static string BookmarkDialog_AddBookmark
        {
            get
            {
                return ResourceManager.GetString("BookmarkDialog_AddBookmark", _resourceCulture);
            }
        }

        public static string BookmarkDialog_AddQuickBookmark
        {
            get
            {
                return ResourceManager.GetString("BookmarkDialog_AddQuickBookmark", _resourceCulture);
            }
        }

        public static string BookmarkDialog_AttentionRemoveMessage
        {
            get
            {
                return ResourceManager.GetString("BookmarkDialog_AttentionRemoveMessage", _resourceCulture);
            }
        }

        public static string BookmarkDialog_Category
        {
            get
            {
                return ResourceManager.GetString("BookmarkDialog_Category", _resourceCulture);
            }
        }

        /// <summary>
        /// The key spelling Confidentional is used as it stands, and the resource entry must carry
        /// this same spelling for the lookup to find it.
        /// </summary>
        public static string BookmarkDialog_Confidentional
        {
            get
            {
                return ResourceManager.GetString("BookmarkDialog_Confidentional", _resourceCulture);
            }
        }

        public static string BookmarkDialog_EditBookmark
        {
            get
            {
                return ResourceManager.GetString("BookmarkDialog_EditBookmark", _resourceCulture);
            }
        }

        public static string BookmarkDialog_MandatoryProtection
        {
            get
            {
                return ResourceManager.GetString("BookmarkDialog_MandatoryProtection", _resourceCulture);
            }
        }

        public static string BookmarkDialog_Marker
        {
            get
            {
                return ResourceManager.GetString("BookmarkDialog_Marker", _resourceCulture);
            }
        }

        public static string BookmarkDialog_MarkerSettings
        {
            get
            {
                return ResourceManager.GetString("BookmarkDialog_MarkerSettings", _resourceCulture);
            }
        }

        public static string BookmarkDialog_MaxDurationHours
        {
            get
            {
                return ResourceManager.GetString("BookmarkDialog_MaxDurationHours", _resourceCulture);
            }
        }

        public static string BookmarkDialog_OverlaySettings
        {
            get
            {
                return ResourceManager.GetString("BookmarkDialog_OverlaySettings", _resourceCulture);
            }
        }

        public static string BookmarkDialog_Priority
        {
            get
            {
                return ResourceManager.GetString("BookmarkDialog_Priority", _resourceCulture);
            }
        }

        public static string BookmarkDialog_Protect
        {
            get
            {
                return ResourceManager.GetString("BookmarkDialog_Protect", _resourceCulture);
            }
        }

        /// <summary>
        /// Protect_For, Protect_Indefinitely, Protect_Today and Protect_Tomorrow are four separate
        /// keys beside Protect itself.
        /// </summary>
        public static string BookmarkDialog_Protect_For
        {
            get
            {
                return ResourceManager.GetString("BookmarkDialog_Protect_For", _resourceCulture);
            }
        }

        public static string BookmarkDialog_Protect_Indefinitely
        {
            get
            {
                return ResourceManager.GetString("BookmarkDialog_Protect_Indefinitely", _resourceCulture);
            }
        }

        public static string BookmarkDialog_Protect_Today
        {
            get
            {
                return ResourceManager.GetString("BookmarkDialog_Protect_Today", _resourceCulture);
            }
        }

        public static string BookmarkDialog_Protect_Tomorrow
        {
            get
            {
                return ResourceManager.GetString("BookmarkDialog_Protect_Tomorrow", _resourceCulture);
            }
        }

        public static string BookmarkDialog_ProtectionExpires
        {
            get
            {
                return ResourceManager.GetString("BookmarkDialog_ProtectionExpires", _resourceCulture);
            }
        }

        public static string BookmarkDialog_ProtectionUnsupported
        {
            get
            {
                return ResourceManager.GetString("BookmarkDialog_ProtectionUnsupported", _resourceCulture);
            }
        }

        public static string BookmarkDialog_RemoveBookmark
        {
            get
            {
                return ResourceManager.GetString("BookmarkDialog_RemoveBookmark", _resourceCulture);
            }
        }

        public static string BookmarkDialog_RetentionPeriod
        {
            get
            {
                return ResourceManager.GetString("BookmarkDialog_RetentionPeriod", _resourceCulture);
            }
        }

        public static string BookmarkDialog_Role
        {
            get
            {
                return ResourceManager.GetString("BookmarkDialog_Role", _resourceCulture);
            }
        }

        /// <summary>
        /// BookmarkList keys cover paging, the From and To period, SpecificDate, TheLast and the
        /// total count. Each is a plain lookup with no arguments, so any value shown with this text
        /// is added by the caller, not here.
        /// </summary>
        public static string BookmarkList_Paging_ItemsPerPage
        {
            get
            {
                return ResourceManager.GetString("BookmarkList_Paging_ItemsPerPage", _resourceCulture);
            }
        }

        public static string BookmarkList_Period_From
        {
            get
            {
                return ResourceManager.GetString("BookmarkList_Period_From", _resourceCulture);
            }
        }

        public static string BookmarkList_Period_To
        {
            get
            {
                return ResourceManager.GetString("BookmarkList_Period_To", _resourceCulture);
            }
        }

        public static string BookmarkList_SpecificDate
        {
            get
            {
                return ResourceManager.GetString("BookmarkList_SpecificDate", _resourceCulture);
            }
        }

        public static string BookmarkList_TheLast
        {
            get
            {
                return ResourceManager.GetString("BookmarkList_TheLast", _resourceCulture);
            }
        }

        public static string BookmarkList_TotalBookmarksFound
        {
            get
            {
                return ResourceManager.GetString("BookmarkList_TotalBookmarksFound", _resourceCulture);
            }
        }

        public static string BookmarkListView_Caption_Text
        {
            get
            {
                return ResourceManager.GetString("BookmarkListView_Caption_Text", _resourceCulture);
            }
        }

        /// <summary>
        /// BookmarkObserver has one error key for each change kind: Add, Changed and Remove.
        /// </summary>
        public static string BookmarkObserver_Error_Add
        {
            get
            {
                return ResourceManager.GetString("BookmarkObserver_Error_Add", _resourceCulture);
            }
        }

        public static string BookmarkObserver_Error_Changed
        {
            get
            {
                return ResourceManager.GetString("BookmarkObserver_Error_Changed", _resourceCulture);
            }
        }

        public static string BookmarkObserver_Error_Remove
        {
            get
            {
                return ResourceManager.GetString("BookmarkObserver_Error_Remove", _resourceCulture);
            }
        }

        /// <summary>
        /// BookmarkPrimitiveDialog has its own Note key, separate from BookmarkView_Bookmark_Note
        /// below.
        /// </summary>
        public static string BookmarkPrimitiveDialog_Caption
        {
            get
            {
                return ResourceManager.GetString("BookmarkPrimitiveDialog_Caption", _resourceCulture);
            }
        }

        public static string BookmarkPrimitiveDialog_DeleteAllPoints
        {
            get
            {
                return ResourceManager.GetString("BookmarkPrimitiveDialog_DeleteAllPoints", _resourceCulture);
            }
        }

        public static string BookmarkPrimitiveDialog_Note
        {
            get
            {
                return ResourceManager.GetString("BookmarkPrimitiveDialog_Note", _resourceCulture);
            }
        }

        public static string BookmarkPrimitiveDialog_PrimitivePoints
        {
            get
            {
                return ResourceManager.GetString("BookmarkPrimitiveDialog_PrimitivePoints", _resourceCulture);
            }
        }

        public static string BookmarkPrimitiveDialog_PrimitiveType
        {
            get
            {
                return ResourceManager.GetString("BookmarkPrimitiveDialog_PrimitiveType", _resourceCulture);
            }
        }

        public static string BookmarkPrimitiveDialog_TotalPoints
        {
            get
            {
                return ResourceManager.GetString("BookmarkPrimitiveDialog_TotalPoints", _resourceCulture);
            }
        }

        /// <summary>
        /// The BookmarkView_Bookmark_ keys (Category, Note, Title, User) are separate from the
        /// Bookmark_…_Column_Text and BookmarkDialog_Category keys above, even where the last word
        /// matches.
        /// </summary>
        public static string BookmarkView_Bookmark_Category
        {
            get
            {
                return ResourceManager.GetString("BookmarkView_Bookmark_Category", _resourceCulture);
            }
        }

        public static string BookmarkView_Bookmark_Note
        {
            get
            {
                return ResourceManager.GetString("BookmarkView_Bookmark_Note", _resourceCulture);
            }
        }

        public static string BookmarkView_Bookmark_Title
        {
            get
            {
                return ResourceManager.GetString("BookmarkView_Bookmark_Title", _resourceCulture);
            }
        }

        public static string BookmarkView_Bookmark_User
        {
            get
            {
                return ResourceManager.GetString("BookmarkView_Bookmark_User", _resourceCulture);
            }
        }

        /// <summary>
        /// Collapse, Expand and More end in ToolTipTitle, while Edit, Export and Remove end in
        /// Text. The suffix is part of the key and must match the resource entry.
        /// </summary>
        public static string BookmarkView_CollapseAction_ToolTipTitle
        {
            get
            {
                return ResourceManager.GetString("BookmarkView_CollapseAction_ToolTipTitle", _resourceCulture);
            }
        }

        public static string BookmarkView_EditAction_Text
        {
            get
            {
                return ResourceManager.GetString("BookmarkView_EditAction_Text", _resourceCulture);
            }
        }

        public static string BookmarkView_ExpandAction_ToolTipTitle
        {
            get
            {
                return ResourceManager.GetString("BookmarkView_ExpandAction_ToolTipTitle", _resourceCulture);
            }
        }

        public static string BookmarkView_ExportAction_Text
        {
            get
            {
                return ResourceManager.GetString("BookmarkView_ExportAction_Text", _resourceCulture);
            }
        }

        public static string BookmarkView_MoreAction_ToolTipTitle
        {
            get
            {
                return ResourceManager.GetString("BookmarkView_MoreAction_ToolTipTitle", _resourceCulture);
            }
        }

        public static string BookmarkView_RemoveAction_Text
        {
            get
            {
                return ResourceManager.GetString("BookmarkView_RemoveAction_Text", _resourceCulture);
            }
        }

        /// <summary>
        /// Keys from here to the end use several camera prefixes: Camera_, CameraAdapter_,
        /// CameraControl_, CameraSectorChangeButton_, CameraSelectorButton_, CameraSelectorView_,
        /// CamerasPropertiesTable_, CameraStatusInfo_ and CameraStatusInfoPresenter_.
        /// </summary>
        public static string Camera_MarkUnmark
        {
            get
            {
                return ResourceManager.GetString("Camera_MarkUnmark", _resourceCulture);
            }
        }

        public static string CameraAdapter_NoCameraText
        {
            get
            {
                return ResourceManager.GetString("CameraAdapter_NoCameraText", _resourceCulture);
            }
        }

        public static string CameraControl_VideoStreamSettings
        {
            get
            {
                return ResourceManager.GetString("CameraControl_VideoStreamSettings", _resourceCulture);
            }
        }

        /// <summary>
        /// CameraSectorChangeButton has two tooltip-title keys, a general one and a DirectionChange
        /// one.
        /// </summary>
        public static string CameraSectorChangeButton_DirectionChange_ToolTipTitle
        {
            get
            {
                return ResourceManager.GetString("CameraSectorChangeButton_DirectionChange_ToolTipTitle", _resourceCulture);
            }
        }

        public static string CameraSectorChangeButton_ToolTipTitle
        {
            get
            {
                return ResourceManager.GetString("CameraSectorChangeButton_ToolTipTitle", _resourceCulture);
            }
        }

        public static string CameraSelectorButton_ToolTipTitle
        {
            get
            {
                return ResourceManager.GetString("CameraSelectorButton_ToolTipTitle", _resourceCulture);
            }
        }

        public static string CameraSelectorView_Thumbnail_ToolTipTitle
        {
            get
            {
                return ResourceManager.GetString("CameraSelectorView_Thumbnail_ToolTipTitle", _resourceCulture);
            }
        }

        public static string CamerasPropertiesTable_NoCameras
        {
            get
            {
                return ResourceManager.GetString("CamerasPropertiesTable_NoCameras", _resourceCulture);
            }
        }

        public static string CamerasPropertiesTable_SearchCameras
        {
            get
            {
                return ResourceManager.GetString("CamerasPropertiesTable_SearchCameras", _resourceCulture);
            }
        }

        public static string CamerasPropertiesTable_StreamQuality
        {
            get
            {
                return ResourceManager.GetString("CamerasPropertiesTable_StreamQuality", _resourceCulture);
            }
        }

        public static string CameraStatusInfo_ArchiveDepth
        {
            get
            {
                return ResourceManager.GetString("CameraStatusInfo_ArchiveDepth", _resourceCulture);
            }
        }

        public static string CameraStatusInfo_AverageArchiveRecordTime
        {
            get
            {
                return ResourceManager.GetString("CameraStatusInfo_AverageArchiveRecordTime", _resourceCulture);
            }
        }

        public static string CameraStatusInfo_Degradation
        {
            get
            {
                return ResourceManager.GetString("CameraStatusInfo_Degradation", _resourceCulture);
            }
        }

        public static string CameraStatusInfo_HighResolutionFPS
        {
            get
            {
                return ResourceManager.GetString("CameraStatusInfo_HighResolutionFPS", _resourceCulture);
            }
        }

        public static string CameraStatusInfo_Motion
        {
            get
            {
                return ResourceManager.GetString("CameraStatusInfo_Motion", _resourceCulture);
            }
        }

        /// <summary>
        /// CameraStatusInfo_No and CameraStatusInfo_Yes are keys of their own, so rewording them
        /// affects only reads through these two properties.
        /// </summary>
        public static string CameraStatusInfo_No
        {
            get
            {
                return ResourceManager.GetString("CameraStatusInfo_No", _resourceCulture);
            }
        }

        public static string CameraStatusInfo_Replacement
        {
            get
            {
                return ResourceManager.GetString("CameraStatusInfo_Replacement", _resourceCulture);
            }
        }

        public static string CameraStatusInfo_ReplicationFinishEstimation
        {
            get
            {
                return ResourceManager.GetString("CameraStatusInfo_ReplicationFinishEstimation", _resourceCulture);
            }
        }

        public static string CameraStatusInfo_Yes
        {
            get
            {
                return ResourceManager.GetString("CameraStatusInfo_Yes", _resourceCulture);
            }
        }

        /// <summary>
        /// CameraStatusInfoPresenter_CameraName uses its own prefix rather than CameraStatusInfo_,
        /// so it is a different resource entry from every CameraStatusInfo_ key.
        /// </summary>
        public static string CameraStatusInfoPresenter_CameraName
        {
            get
            {
                return ResourceManager.GetString("CameraStatusInfoPresenter_CameraName", _resourceCulture);
            }
        }
    }
}
