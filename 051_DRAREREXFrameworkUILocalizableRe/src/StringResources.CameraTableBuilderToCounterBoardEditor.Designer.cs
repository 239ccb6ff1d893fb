namespace DRAREREX.Framework.UI.LocalizableResources
{
    /// <summary>Represents a strongly typed resource collection.</summary>
    public partial class StringResources
    {
        #region ResourceWrappers
        /// <summary>Looks up a string resource.</summary>
        public static string CameraTableBuilder_Azimuth
        {
            get { return ResourceManager.GetString("CameraTableBuilder_Azimuth", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string CameraTableBuilder_FrameRate
        {
            get { return ResourceManager.GetString("CameraTableBuilder_FrameRate", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string CameraTableBuilder_Ip
        {
            get { return ResourceManager.GetString("CameraTableBuilder_Ip", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string CameraTableBuilder_Model
        {
            get { return ResourceManager.GetString("CameraTableBuilder_Model", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string CameraTableBuilder_Quality
        {
            get { return ResourceManager.GetString("CameraTableBuilder_Quality", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string CameraTableBuilder_Resolution
        {
            get { return ResourceManager.GetString("CameraTableBuilder_Resolution", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string CameraTableBuilder_Vendor
        {
            get { return ResourceManager.GetString("CameraTableBuilder_Vendor", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string CameraTableBuilder_VideoCodec
        {
            get { return ResourceManager.GetString("CameraTableBuilder_VideoCodec", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string CameraToArchiveBindingGroupEditor_ApplyButtonText
        {
            get { return ResourceManager.GetString("CameraToArchiveBindingGroupEditor_ApplyButtonText", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string CameraVideoFrameChangeButton_InclineChange_ToolTipTitle
        {
            get { return ResourceManager.GetString("CameraVideoFrameChangeButton_InclineChange_ToolTipTitle", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string CameraVideoFrameChangeButton_ToolTipTitle
        {
            get { return ResourceManager.GetString("CameraVideoFrameChangeButton_ToolTipTitle", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string CancelNewDomainName_ButtonText
        {
            get { return ResourceManager.GetString("CancelNewDomainName_ButtonText", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string Category_DetectorAdvanced
        {
            get { return ResourceManager.GetString("Category_DetectorAdvanced", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string Category_DetectorANNFilter
        {
            get { return ResourceManager.GetString("Category_DetectorANNFilter", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string Category_NewDetector2
        {
            get { return ResourceManager.GetString("Category_NewDetector2", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string Category_VideoStreaming
        {
            get { return ResourceManager.GetString("Category_VideoStreaming", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string Category_WatermarkSettings
        {
            get { return ResourceManager.GetString("Category_WatermarkSettings", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string ChangeCredentialsDialog_Caption
        {
            get { return ResourceManager.GetString("ChangeCredentialsDialog_Caption", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string ChangePasswordDialog_Caption
        {
            get { return ResourceManager.GetString("ChangePasswordDialog_Caption", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string ChangePasswordDialog_MustChangeDefaultCredentials
        {
            get { return ResourceManager.GetString("ChangePasswordDialog_MustChangeDefaultCredentials", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string ChangePasswordDialog_MustChangeInvalidPassword
        {
            get { return ResourceManager.GetString("ChangePasswordDialog_MustChangeInvalidPassword", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string ChangePasswordDialog_MustChangeInvalidUsername
        {
            get { return ResourceManager.GetString("ChangePasswordDialog_MustChangeInvalidUsername", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string ChangePasswordDialog_PasswordExpired
        {
            get { return ResourceManager.GetString("ChangePasswordDialog_PasswordExpired", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string ChangePasswordDialog_PasswordExpireSoon
        {
            get { return ResourceManager.GetString("ChangePasswordDialog_PasswordExpireSoon", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string ChooseLicenseUtilityModePage_ErrorOpeningPdf
        {
            get { return ResourceManager.GetString("ChooseLicenseUtilityModePage_ErrorOpeningPdf", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string ClientConfigurationConfiguration_AdditionalParams
        {
            get { return ResourceManager.GetString("ClientConfigurationConfiguration_AdditionalParams", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string ClientConfigurationConfiguration_ButtonAddPreferredHost
        {
            get { return ResourceManager.GetString("ClientConfigurationConfiguration_ButtonAddPreferredHost", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string ClientConfigurationConfiguration_ButtonAddServer
        {
            get { return ResourceManager.GetString("ClientConfigurationConfiguration_ButtonAddServer", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string ClientConfigurationConfiguration_ButtonEditServer
        {
            get { return ResourceManager.GetString("ClientConfigurationConfiguration_ButtonEditServer", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string ClientConfigurationConfiguration_ColumnDomain
        {
            get { return ResourceManager.GetString("ClientConfigurationConfiguration_ColumnDomain", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string ClientConfigurationConfiguration_ColumnMainServer
        {
            get { return ResourceManager.GetString("ClientConfigurationConfiguration_ColumnMainServer", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string ClientConfigurationConfiguration_ColumnPort
        {
            get { return ResourceManager.GetString("ClientConfigurationConfiguration_ColumnPort", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string ClientConfigurationConfiguration_ColumnServerName
        {
            get { return ResourceManager.GetString("ClientConfigurationConfiguration_ColumnServerName", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string ClientConfigurationConfiguration_ConnectionType
        {
            get { return ResourceManager.GetString("ClientConfigurationConfiguration_ConnectionType", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string ClientConfigurationConfiguration_CrossSystemConnection
        {
            get { return ResourceManager.GetString("ClientConfigurationConfiguration_CrossSystemConnection", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string ClientConfigurationConfiguration_CrossSystemConnectionDescription
        {
            get { return ResourceManager.GetString("ClientConfigurationConfiguration_CrossSystemConnectionDescription", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string ClientConfigurationConfiguration_LabelPort
        {
            get { return ResourceManager.GetString("ClientConfigurationConfiguration_LabelPort", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string ClientConfigurationConfiguration_LabelSelectServer
        {
            get { return ResourceManager.GetString("ClientConfigurationConfiguration_LabelSelectServer", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string ClientConfigurationConfiguration_LoginLabel
        {
            get { return ResourceManager.GetString("ClientConfigurationConfiguration_LoginLabel", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string ClientConfigurationConfiguration_NormalConnection
        {
            get { return ResourceManager.GetString("ClientConfigurationConfiguration_NormalConnection", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string ClientConfigurationConfiguration_NormalConnectionDescription
        {
            get { return ResourceManager.GetString("ClientConfigurationConfiguration_NormalConnectionDescription", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string ClientConfigurationConfiguration_ObjectName
        {
            get { return ResourceManager.GetString("ClientConfigurationConfiguration_ObjectName", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string ClientConfigurationConfiguration_PasswordLabel
        {
            get { return ResourceManager.GetString("ClientConfigurationConfiguration_PasswordLabel", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string ClientConfigurationConfiguration_ServersAutomaticBlockDescription
        {
            get { return ResourceManager.GetString("ClientConfigurationConfiguration_ServersAutomaticBlockDescription", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string ClientConfigurationConfiguration_ServersBlockDescription
        {
            get { return ResourceManager.GetString("ClientConfigurationConfiguration_ServersBlockDescription", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string ClientConfigurationConfiguration_ServersPreferredBlockDescription
        {
            get { return ResourceManager.GetString("ClientConfigurationConfiguration_ServersPreferredBlockDescription", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string ClientConfigurationConfiguration_TopBlockDescription
        {
            get { return ResourceManager.GetString("ClientConfigurationConfiguration_TopBlockDescription", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string ClientConnectionSettingsEditor_ConnectTimeoutSecondsText
        {
            get { return ResourceManager.GetString("ClientConnectionSettingsEditor_ConnectTimeoutSecondsText", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string ClientConnectionSettingsEditor_MaxReconnectAttemptsText
        {
            get { return ResourceManager.GetString("ClientConnectionSettingsEditor_MaxReconnectAttemptsText", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string CloseMapButton_ToolTip
        {
            get { return ResourceManager.GetString("CloseMapButton_ToolTip", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string ClusterMarkerContextMenu_NotFound
        {
            get { return ResourceManager.GetString("ClusterMarkerContextMenu_NotFound", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string CollectChipsetInfoOperation_Desc
        {
            get { return ResourceManager.GetString("CollectChipsetInfoOperation_Desc", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string CollectDefragInfoOperation_Desc
        {
            get { return ResourceManager.GetString("CollectDefragInfoOperation_Desc", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string CollectDxDiagInfoOperation_Desc
        {
            get { return ResourceManager.GetString("CollectDxDiagInfoOperation_Desc", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string CollectHKCUReestrSectionOperation_Desc
        {
            get { return ResourceManager.GetString("CollectHKCUReestrSectionOperation_Desc", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string CollectHKLMReestrSectionOperation_Desc
        {
            get { return ResourceManager.GetString("CollectHKLMReestrSectionOperation_Desc", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string CollectingLogsPage_Header
        {
            get { return ResourceManager.GetString("CollectingLogsPage_Header", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string CollectingLogsPage_ProgressTable_Complete
        {
            get { return ResourceManager.GetString("CollectingLogsPage_ProgressTable_Complete", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string CollectingLogsPage_ProgressTable_Failed
        {
            get { return ResourceManager.GetString("CollectingLogsPage_ProgressTable_Failed", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string CollectingLogsPage_ProgressTable_Starting
        {
            get { return ResourceManager.GetString("CollectingLogsPage_ProgressTable_Starting", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string CollectingLogsPage_ProgressTable_StatusHeader
        {
            get { return ResourceManager.GetString("CollectingLogsPage_ProgressTable_StatusHeader", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string CollectingLogsPage_ProgressTable_StepHeader
        {
            get { return ResourceManager.GetString("CollectingLogsPage_ProgressTable_StepHeader", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string CollectNetworkPortOperation_Desc
        {
            get { return ResourceManager.GetString("CollectNetworkPortOperation_Desc", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string CollectOpenGLVersion_Desc
        {
            get { return ResourceManager.GetString("CollectOpenGLVersion_Desc", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string CollectPSQLReestrSectionOperation_Desc
        {
            get { return ResourceManager.GetString("CollectPSQLReestrSectionOperation_Desc", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string CollectServiceReestrSectionOperation_Desc
        {
            get { return ResourceManager.GetString("CollectServiceReestrSectionOperation_Desc", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string CollectTaoReestrSectionOperation_Desc
        {
            get { return ResourceManager.GetString("CollectTaoReestrSectionOperation_Desc", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string CollectVC8RedistReestrSectionOperation_Desc
        {
            get { return ResourceManager.GetString("CollectVC8RedistReestrSectionOperation_Desc", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string Color_Beige
        {
            get { return ResourceManager.GetString("Color_Beige", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string Color_Black
        {
            get { return ResourceManager.GetString("Color_Black", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string Color_Blue
        {
            get { return ResourceManager.GetString("Color_Blue", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string Color_Brown
        {
            get { return ResourceManager.GetString("Color_Brown", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string Color_DeepSkyBlue
        {
            get { return ResourceManager.GetString("Color_DeepSkyBlue", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string Color_Gray
        {
            get { return ResourceManager.GetString("Color_Gray", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string Color_Green
        {
            get { return ResourceManager.GetString("Color_Green", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string Color_Magenta
        {
            get { return ResourceManager.GetString("Color_Magenta", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string Color_Orange
        {
            get { return ResourceManager.GetString("Color_Orange", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string Color_Purple
        {
            get { return ResourceManager.GetString("Color_Purple", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string Color_Red
        {
            get { return ResourceManager.GetString("Color_Red", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string Color_Unrecognized
        {
            get { return ResourceManager.GetString("Color_Unrecognized", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string Color_White
        {
            get { return ResourceManager.GetString("Color_White", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string Color_Yellow
        {
            get { return ResourceManager.GetString("Color_Yellow", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string CommentAccess_Create
        {
            get { return ResourceManager.GetString("CommentAccess_Create", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string CommentAccess_CreateProtect
        {
            get { return ResourceManager.GetString("CommentAccess_CreateProtect", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string CommentAccess_CreateProtectEditDelete
        {
            get { return ResourceManager.GetString("CommentAccess_CreateProtectEditDelete", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string CommonExportSettingsEditor_Caption
        {
            get { return ResourceManager.GetString("CommonExportSettingsEditor_Caption", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string CompositeMaskPrimitive_EraseInnerMaskHotspot_ToolTip_Title
        {
            get { return ResourceManager.GetString("CompositeMaskPrimitive_EraseInnerMaskHotspot_ToolTip_Title", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string CompositeMaskPrimitive_EraseOuterMaskHotspot_ToolTip_Title
        {
            get { return ResourceManager.GetString("CompositeMaskPrimitive_EraseOuterMaskHotspot_ToolTip_Title", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string CompositeMaskPrimitive_InsertInnerMaskHotspot_ToolTip_Title
        {
            get { return ResourceManager.GetString("CompositeMaskPrimitive_InsertInnerMaskHotspot_ToolTip_Title", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string CompositeMaskPrimitive_InsertOuterMaskHotspot_ToolTip_Title
        {
            get { return ResourceManager.GetString("CompositeMaskPrimitive_InsertOuterMaskHotspot_ToolTip_Title", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string Compress7ZResultOperation_Desc
        {
            get { return ResourceManager.GetString("Compress7ZResultOperation_Desc", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string ConfigurationService_AddNewDevicesFailed
        {
            get { return ResourceManager.GetString("ConfigurationService_AddNewDevicesFailed", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string ConfigurationService_AddNewDevicesPartiallyFailed
        {
            get { return ResourceManager.GetString("ConfigurationService_AddNewDevicesPartiallyFailed", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string ConfigurationService_AddNewDevicesSuccessfull
        {
            get { return ResourceManager.GetString("ConfigurationService_AddNewDevicesSuccessfull", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string ConfigurationService_FailedDetails
        {
            get { return ResourceManager.GetString("ConfigurationService_FailedDetails", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string ConfigurationService_FailedUnitLine
        {
            get { return ResourceManager.GetString("ConfigurationService_FailedUnitLine", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string ConfigurationService_NewDevicesSkipped
        {
            get { return ResourceManager.GetString("ConfigurationService_NewDevicesSkipped", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string ConfigurationService_NoNewDevices
        {
            get { return ResourceManager.GetString("ConfigurationService_NoNewDevices", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string ConfigurationService_PartialDetails
        {
            get { return ResourceManager.GetString("ConfigurationService_PartialDetails", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string ConfigurationService_ServerDetails
        {
            get { return ResourceManager.GetString("ConfigurationService_ServerDetails", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string ConnectionForm_2FARequiredText
        {
            get { return ResourceManager.GetString("ConnectionForm_2FARequiredText", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string ConnectionForm_AddingToDomain
        {
            get { return ResourceManager.GetString("ConnectionForm_AddingToDomain", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string ConnectionForm_AlreadyLoggedIn
        {
            get { return ResourceManager.GetString("ConnectionForm_AlreadyLoggedIn", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string ConnectionForm_ButtonConnectText
        {
            get { return ResourceManager.GetString("ConnectionForm_ButtonConnectText", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string ConnectionForm_CheckBoxDiscoveryClusterText
        {
            get { return ResourceManager.GetString("ConnectionForm_CheckBoxDiscoveryClusterText", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string ConnectionForm_CloudConnectionFailed
        {
            get { return ResourceManager.GetString("ConnectionForm_CloudConnectionFailed", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string ConnectionForm_CloudConnectionUnavailableInLicenseType
        {
            get { return ResourceManager.GetString("ConnectionForm_CloudConnectionUnavailableInLicenseType", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string ConnectionForm_ConnectingDomain
        {
            get { return ResourceManager.GetString("ConnectionForm_ConnectingDomain", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string ConnectionForm_ConnectingTo
        {
            get { return ResourceManager.GetString("ConnectionForm_ConnectingTo", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string ConnectionForm_ConnectionCanceled
        {
            get { return ResourceManager.GetString("ConnectionForm_ConnectionCanceled", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string ConnectionForm_ConnectionErrorMessage
        {
            get { return ResourceManager.GetString("ConnectionForm_ConnectionErrorMessage", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string ConnectionForm_ConnectionFailed
        {
            get { return ResourceManager.GetString("ConnectionForm_ConnectionFailed", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string ConnectionForm_ConnectionFailedEventDB
        {
            get { return ResourceManager.GetString("ConnectionForm_ConnectionFailedEventDB", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string ConnectionForm_ConnectionFailedTo
        {
            get { return ResourceManager.GetString("ConnectionForm_ConnectionFailedTo", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string ConnectionForm_DifferentServerVersionSoUpgrade
        {
            get { return ResourceManager.GetString("ConnectionForm_DifferentServerVersionSoUpgrade", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string ConnectionForm_FormCaptionText
        {
            get { return ResourceManager.GetString("ConnectionForm_FormCaptionText", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string ConnectionForm_FormLoading
        {
            get { return ResourceManager.GetString("ConnectionForm_FormLoading", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string ConnectionForm_GeneralConnectionErrorMessage
        {
            get { return ResourceManager.GetString("ConnectionForm_GeneralConnectionErrorMessage", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string ConnectionForm_InfrastructureFaled
        {
            get { return ResourceManager.GetString("ConnectionForm_InfrastructureFaled", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string ConnectionForm_Invalid2FACode
        {
            get { return ResourceManager.GetString("ConnectionForm_Invalid2FACode", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string ConnectionForm_InvalidDiskSpace
        {
            get { return ResourceManager.GetString("ConnectionForm_InvalidDiskSpace", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string ConnectionForm_InvalidUri
        {
            get { return ResourceManager.GetString("ConnectionForm_InvalidUri", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string ConnectionForm_InvalidUserNameOrPassword
        {
            get { return ResourceManager.GetString("ConnectionForm_InvalidUserNameOrPassword", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string ConnectionForm_IpBlocked
        {
            get { return ResourceManager.GetString("ConnectionForm_IpBlocked", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string ConnectionForm_LabelCloudConnectionText
        {
            get { return ResourceManager.GetString("ConnectionForm_LabelCloudConnectionText", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string ConnectionForm_LabelConfirmationCodeText
        {
            get { return ResourceManager.GetString("ConnectionForm_LabelConfirmationCodeText", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string ConnectionForm_LabelHostText
        {
            get { return ResourceManager.GetString("ConnectionForm_LabelHostText", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string ConnectionForm_LabelPasswordText
        {
            get { return ResourceManager.GetString("ConnectionForm_LabelPasswordText", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string ConnectionForm_LabelSupervisorNameText
        {
            get { return ResourceManager.GetString("ConnectionForm_LabelSupervisorNameText", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string ConnectionForm_LabelUserNameText
        {
            get { return ResourceManager.GetString("ConnectionForm_LabelUserNameText", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string ConnectionForm_LdapError
        {
            get { return ResourceManager.GetString("ConnectionForm_LdapError", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string ConnectionForm_LinkLabelProxySettings
        {
            get { return ResourceManager.GetString("ConnectionForm_LinkLabelProxySettings", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string ConnectionForm_LinkLabelProxySettingToolTipText
        {
            get { return ResourceManager.GetString("ConnectionForm_LinkLabelProxySettingToolTipText", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string ConnectionForm_Loading
        {
            get { return ResourceManager.GetString("ConnectionForm_Loading", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string ConnectionForm_Logoff
        {
            get { return ResourceManager.GetString("ConnectionForm_Logoff", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string ConnectionForm_NgpServiceInvalidMachineName
        {
            get { return ResourceManager.GetString("ConnectionForm_NgpServiceInvalidMachineName", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string ConnectionForm_NgpServiceIsNotRunning
        {
            get { return ResourceManager.GetString("ConnectionForm_NgpServiceIsNotRunning", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string ConnectionForm_NgpServiceNotFound
        {
            get { return ResourceManager.GetString("ConnectionForm_NgpServiceNotFound", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string ConnectionForm_PackageDownloadErrorMessage
        {
            get { return ResourceManager.GetString("ConnectionForm_PackageDownloadErrorMessage", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string ConnectionForm_PackageInstallationErrorMessage
        {
            get { return ResourceManager.GetString("ConnectionForm_PackageInstallationErrorMessage", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string ConnectionForm_ProxySettingsFailed
        {
            get { return ResourceManager.GetString("ConnectionForm_ProxySettingsFailed", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string ConnectionForm_RegisteringUser
        {
            get { return ResourceManager.GetString("ConnectionForm_RegisteringUser", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string ConnectionForm_RememberPassword
        {
            get { return ResourceManager.GetString("ConnectionForm_RememberPassword", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string ConnectionForm_Restart
        {
            get { return ResourceManager.GetString("ConnectionForm_Restart", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string ConnectionForm_RoleNotAdmin
        {
            get { return ResourceManager.GetString("ConnectionForm_RoleNotAdmin", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string ConnectionForm_ServerNotInDomain
        {
            get { return ResourceManager.GetString("ConnectionForm_ServerNotInDomain", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string ConnectionForm_SessionLimitExceeded
        {
            get { return ResourceManager.GetString("ConnectionForm_SessionLimitExceeded", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string ConnectionForm_Shutdown
        {
            get { return ResourceManager.GetString("ConnectionForm_Shutdown", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string ConnectionForm_Supervisor2FANotSupported
        {
            get { return ResourceManager.GetString("ConnectionForm_Supervisor2FANotSupported", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string ConnectionForm_SupervisorConfirmation
        {
            get { return ResourceManager.GetString("ConnectionForm_SupervisorConfirmation", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string ConnectionForm_SystemIntegrityClientStatus
        {
            get { return ResourceManager.GetString("ConnectionForm_SystemIntegrityClientStatus", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string ConnectionForm_SystemIntegrityCompromised
        {
            get { return ResourceManager.GetString("ConnectionForm_SystemIntegrityCompromised", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string ConnectionForm_SystemIntegrityCompromised_NonVitalServicesStopped
        {
            get { return ResourceManager.GetString("ConnectionForm_SystemIntegrityCompromised_NonVitalServicesStopped", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string ConnectionForm_SystemIntegrityCompromisedCaption
        {
            get { return ResourceManager.GetString("ConnectionForm_SystemIntegrityCompromisedCaption", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string ConnectionForm_SystemIntegrityHostStatus
        {
            get { return ResourceManager.GetString("ConnectionForm_SystemIntegrityHostStatus", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string ConnectionForm_UnassignedRole
        {
            get { return ResourceManager.GetString("ConnectionForm_UnassignedRole", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string ConnectionForm_UnknownError
        {
            get { return ResourceManager.GetString("ConnectionForm_UnknownError", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string ConnectionForm_UserLocked
        {
            get { return ResourceManager.GetString("ConnectionForm_UserLocked", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string ConnectionForm_UserNameHint
        {
            get { return ResourceManager.GetString("ConnectionForm_UserNameHint", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string ConnectionForm_UserPasswordHint
        {
            get { return ResourceManager.GetString("ConnectionForm_UserPasswordHint", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string ConnectionForm_WaitingForServerStart
        {
            get { return ResourceManager.GetString("ConnectionForm_WaitingForServerStart", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string ConnectionForm_WrongSupervisor
        {
            get { return ResourceManager.GetString("ConnectionForm_WrongSupervisor", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string ConnectionPolicyProperty_Category
        {
            get { return ResourceManager.GetString("ConnectionPolicyProperty_Category", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string ConnectionPolicyProperty_MaxMobileConnections_Description
        {
            get { return ResourceManager.GetString("ConnectionPolicyProperty_MaxMobileConnections_Description", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string ConnectionPolicyProperty_MaxMobileConnections_DisplayName
        {
            get { return ResourceManager.GetString("ConnectionPolicyProperty_MaxMobileConnections_DisplayName", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string ConnectionPolicyProperty_MaxWebConnections_Description
        {
            get { return ResourceManager.GetString("ConnectionPolicyProperty_MaxWebConnections_Description", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string ConnectionPolicyProperty_MaxWebConnections_DisplayName
        {
            get { return ResourceManager.GetString("ConnectionPolicyProperty_MaxWebConnections_DisplayName", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string ConverterWrapper_IncorrectFormat
        {
            get { return ResourceManager.GetString("ConverterWrapper_IncorrectFormat", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string ConverterWrapper_InvalidValueToConvert
        {
            get { return ResourceManager.GetString("ConverterWrapper_InvalidValueToConvert", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string CopyConfigFileOperation_Desc
        {
            get { return ResourceManager.GetString("CopyConfigFileOperation_Desc", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string CopyLogAndDumpFilesOperation_Desc
        {
            get { return ResourceManager.GetString("CopyLogAndDumpFilesOperation_Desc", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string CounterBoardEditor_AveragingInterval
        {
            get { return ResourceManager.GetString("CounterBoardEditor_AveragingInterval", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string CounterBoardEditor_AveragingInterval_Days
        {
            get { return ResourceManager.GetString("CounterBoardEditor_AveragingInterval_Days", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string CounterBoardEditor_AveragingInterval_Hours
        {
            get { return ResourceManager.GetString("CounterBoardEditor_AveragingInterval_Hours", _resourceCulture); }
        }

        /// <summary>Looks up a string resource.</summary>
        public static string CounterBoardEditor_AveragingInterval_Minutes
        {
            get { return ResourceManager.GetString("CounterBoardEditor_AveragingInterval_Minutes", _resourceCulture); }
        }
        #endregion
    }
}
