namespace DRAREREX.Framework.UI.LocalizableResources {
    using System;
    
    /// <summary>
    /// A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public partial class StringResources {
        
        public static string LayoutSelectorView_Thumbnail_ToolTipMapNameFormat(object arg0) {
            return string.Format((IFormatProvider)_resourceCulture, LayoutSelectorView_Thumbnail_ToolTipMapName, arg0);
        }
        
        public static string LayoutSelectorView_Thumbnail_ToolTipOwnerFormat(object arg0) {
            return string.Format((IFormatProvider)_resourceCulture, LayoutSelectorView_Thumbnail_ToolTipOwner, arg0);
        }
        
        public static string LdapProvider_LdapAlreadyExistsFormatFormat(object arg0) {
            return string.Format((IFormatProvider)_resourceCulture, LdapProvider_LdapAlreadyExistsFormat, arg0);
        }
        
        public static string LicenseChecking_InvalidLicenseStateFormat(object arg0) {
            return string.Format((IFormatProvider)_resourceCulture, LicenseChecking_InvalidLicenseState, arg0);
        }
        
        public static string LicenseChecking_ProductTypeName_ObvetixNextEnterpriseFormat(object arg0) {
            return string.Format((IFormatProvider)_resourceCulture, LicenseChecking_ProductTypeName_ObvetixNextEnterprise, arg0);
        }
        
        public static string LicenseChecking_ProductTypeName_ObvetixNextProFormat(object arg0) {
            return string.Format((IFormatProvider)_resourceCulture, LicenseChecking_ProductTypeName_ObvetixNextPro, arg0);
        }
        
        public static string LicenseChecking_ProductTypeName_FreeVersionFormat(object arg0) {
            return string.Format((IFormatProvider)_resourceCulture, LicenseChecking_ProductTypeName_FreeVersion, arg0);
        }
        
        public static string LicenseTool_ActivationRequestSavePage_BottomDescriptionFormat(object arg0, object arg1) {
            return string.Format((IFormatProvider)_resourceCulture, LicenseTool_ActivationRequestSavePage_BottomDescription, arg0, arg1);
        }
        
        public static string LicenseTool_ActivationRequestSavePage_BottomDescriptionFreeVersionFormat(object arg0, object arg1) {
            return string.Format((IFormatProvider)_resourceCulture, LicenseTool_ActivationRequestSavePage_BottomDescriptionFreeVersion, arg0, arg1);
        }
        
        public static string LicenseTool_ActivationRequestSavePage_BottomDescriptionNoKeyFormat(object arg0) {
            return string.Format((IFormatProvider)_resourceCulture, LicenseTool_ActivationRequestSavePage_BottomDescriptionNoKey, arg0);
        }
        
        public static string LicenseTool_ChooseLicenseUtilityMode_ActivateButtonTitleFormat(object arg0) {
            return string.Format((IFormatProvider)_resourceCulture, LicenseTool_ChooseLicenseUtilityMode_ActivateButtonTitle, arg0);
        }
        
        public static string LicenseTool_ChooseLicenseUtilityMode_DescriptionFormat(object arg0, object arg1) {
            return string.Format((IFormatProvider)_resourceCulture, LicenseTool_ChooseLicenseUtilityMode_Description, arg0, arg1);
        }
        
        public static string LicenseTool_ChooseLicenseUtilityMode_DescriptionSmartUpgradeFormat(object arg0) {
            return string.Format((IFormatProvider)_resourceCulture, LicenseTool_ChooseLicenseUtilityMode_DescriptionSmartUpgrade, arg0);
        }
        
        public static string LicenseTool_ChooseLicenseUtilityMode_DescriptionStartUpgradeFormat(object arg0) {
            return string.Format((IFormatProvider)_resourceCulture, LicenseTool_ChooseLicenseUtilityMode_DescriptionStartUpgrade, arg0);
        }
        
        public static string LicenseTool_ChooseLicenseUtilityMode_MqStartLicenseNotificationFormat(object arg0) {
            return string.Format((IFormatProvider)_resourceCulture, LicenseTool_ChooseLicenseUtilityMode_MqStartLicenseNotification, arg0);
        }
        
        public static string LicenseTool_ChooseLicenseUtilityMode_NoFreeActivationDescriptionFormat(object arg0) {
            return string.Format((IFormatProvider)_resourceCulture, LicenseTool_ChooseLicenseUtilityMode_NoFreeActivationDescription, arg0);
        }
        
        public static string LicenseTool_ChooseLicenseUtilityMode_UpdateButtonTitleFormat(object arg0) {
            return string.Format((IFormatProvider)_resourceCulture, LicenseTool_ChooseLicenseUtilityMode_UpdateButtonTitle, arg0);
        }
        
        public static string LicenseTool_ChooseLicenseUtilityMode_UpdateToButtonTitleFormat(object arg0) {
            return string.Format((IFormatProvider)_resourceCulture, LicenseTool_ChooseLicenseUtilityMode_UpdateToButtonTitle, arg0);
        }
        
        public static string ListManagement_CloudConnected_ToolTip_TextFormat(object arg0) {
            return string.Format((IFormatProvider)_resourceCulture, ListManagement_CloudConnected_ToolTip_Text, arg0);
        }
        
        public static string LogLevelHelpers_UnknownLogLevelFormat(object arg0) {
            return string.Format((IFormatProvider)_resourceCulture, LogLevelHelpers_UnknownLogLevel, arg0);
        }
        
        public static string LogRotate_MessageBox_GetLogLevelErrorFormat(object arg0) {
            return string.Format((IFormatProvider)_resourceCulture, LogRotate_MessageBox_GetLogLevelError, arg0);
        }
        
        public static string LogRotate_RestartClientMessageFormat(object arg0) {
            return string.Format((IFormatProvider)_resourceCulture, LogRotate_RestartClientMessage, arg0);
        }
        
        public static string MapImage_FileImageLoadErrorFormat(object arg0) {
            return string.Format((IFormatProvider)_resourceCulture, MapImage_FileImageLoadError, arg0);
        }
        
        public static string MapImage_FileIsNotImageFormat(object arg0) {
            return string.Format((IFormatProvider)_resourceCulture, MapImage_FileIsNotImage, arg0);
        }
        
        public static string MapImage_FileNotFoundFormat(object arg0) {
            return string.Format((IFormatProvider)_resourceCulture, MapImage_FileNotFound, arg0);
        }
        
        public static string MapImage_LoadImageErrorFormat(object arg0) {
            return string.Format((IFormatProvider)_resourceCulture, MapImage_LoadImageError, arg0);
        }
        
        public static string MapImage_NewImageBigSizeWarningFormat(object arg0, object arg1) {
            return string.Format((IFormatProvider)_resourceCulture, MapImage_NewImageBigSizeWarning, arg0, arg1);
        }
        
        public static string MapImage_NewImageZeroSizeWarningFormatFormat(object arg0) {
            return string.Format((IFormatProvider)_resourceCulture, MapImage_NewImageZeroSizeWarningFormat, arg0);
        }
        
        public static string MenuItem_RotateFormat(object arg0) {
            return string.Format((IFormatProvider)_resourceCulture, MenuItem_Rotate, arg0);
        }
        
        public static string MqControlPanel_NotificationMessageGenericFormat(object arg0, object arg1) {
            return string.Format((IFormatProvider)_resourceCulture, MqControlPanel_NotificationMessageGeneric, arg0, arg1);
        }
        
        public static string MqControlPanel_NotificationMessageNoLicenseFormat(object arg0) {
            return string.Format((IFormatProvider)_resourceCulture, MqControlPanel_NotificationMessageNoLicense, arg0);
        }
        
        public static string MqControlPanel_NotificationMessageSpecificFormat(object arg0, object arg1) {
            return string.Format((IFormatProvider)_resourceCulture, MqControlPanel_NotificationMessageSpecific, arg0, arg1);
        }
        
        public static string MqControlPanel_NotificationMessageSpecificMultipleFieldsFormat(object arg0, object arg1, object arg2) {
            return string.Format((IFormatProvider)_resourceCulture, MqControlPanel_NotificationMessageSpecificMultipleFields, arg0, arg1, arg2);
        }
        
        public static string NewLayout_DisplayNameFormat(object arg0) {
            return string.Format((IFormatProvider)_resourceCulture, NewLayout_DisplayName, arg0);
        }
        
        public static string NotificationMessage_DomainDisconnectedFormat(object arg0) {
            return string.Format((IFormatProvider)_resourceCulture, NotificationMessage_DomainDisconnected, arg0);
        }
        
        public static string NotificationService_LicenseServiceEvent_LsUnavailableFormat(object arg0) {
            return string.Format((IFormatProvider)_resourceCulture, NotificationService_LicenseServiceEvent_LsUnavailable, arg0);
        }
        
        public static string NTServiceOpts_forbiddenSymbolsFormat(object arg0) {
            return string.Format((IFormatProvider)_resourceCulture, NTServiceOpts_forbiddenSymbols, arg0);
        }
        
        public static string ObjectTreePanel_SelectedCamerasNodeFormat(object arg0) {
            return string.Format((IFormatProvider)_resourceCulture, ObjectTreePanel_SelectedCamerasNode, arg0);
        }
        
        public static string OtherInstanceWithParameterRunFormat(object arg0) {
            return string.Format((IFormatProvider)_resourceCulture, OtherInstanceWithParameterRun, arg0);
        }
        
        public static string PermissionConfigurationDialog_LdapConflictMessageFormat(object arg0, object arg1, object arg2) {
            return string.Format((IFormatProvider)_resourceCulture, PermissionConfigurationDialog_LdapConflictMessage, arg0, arg1, arg2);
        }
        
        public static string PlayControl_MoveBackwardTimeStampButton_ToolTipTitleFormat(object arg0) {
            return string.Format((IFormatProvider)_resourceCulture, PlayControl_MoveBackwardTimeStampButton_ToolTipTitle, arg0);
        }
        
        public static string PlayControl_MoveForwardTimeStampButton_ToolTipTitleFormat(object arg0) {
            return string.Format((IFormatProvider)_resourceCulture, PlayControl_MoveForwardTimeStampButton_ToolTipTitle, arg0);
        }
        
        public static string Program_MonitorResolutionNotSuitableFormat(object arg0, object arg1, object arg2, object arg3) {
            return string.Format((IFormatProvider)_resourceCulture, Program_MonitorResolutionNotSuitable, new object[] {
                arg0,
                arg1,
                arg2,
                arg3});
        }
        
        public static string Program_OpenGlVersionTooOldFormat(object arg0, object arg1, object arg2, object arg3, object arg4, object arg5) {
            return string.Format((IFormatProvider)_resourceCulture, Program_OpenGlVersionTooOld, new object[] {
                arg0,
                arg1,
                arg2,
                arg3,
                arg4,
                arg5});
        }
        
        public static string Program_SelectedMonitorNotFoundFormat(object arg0) {
            return string.Format((IFormatProvider)_resourceCulture, Program_SelectedMonitorNotFound, arg0);
        }
        
        public static string Program_SelectedMonitorResolutionNotSuitableFormat(object arg0, object arg1, object arg2, object arg3, object arg4) {
            return string.Format((IFormatProvider)_resourceCulture, Program_SelectedMonitorResolutionNotSuitable, new object[] {
                arg0,
                arg1,
                arg2,
                arg3,
                arg4});
        }
        
        public static string Program_WarningAboutOpenGlVersionFormat(object arg0) {
            return string.Format((IFormatProvider)_resourceCulture, Program_WarningAboutOpenGlVersion, arg0);
        }
        
        public static string PTZPresetPanel_Preset_Label_FormatFormat(object arg0) {
            return string.Format((IFormatProvider)_resourceCulture, PTZPresetPanel_Preset_Label_Format, arg0);
        }
        
        public static string RealtimeRecognizerEventFilter_ListFormat(object arg0) {
            return string.Format((IFormatProvider)_resourceCulture, RealtimeRecognizerEventFilter_List, arg0);
        }
        
        public static string ReplicaArchive_SelectArchiveComboBoxItemFormat(object arg0, object arg1) {
            return string.Format((IFormatProvider)_resourceCulture, ReplicaArchive_SelectArchiveComboBoxItem, arg0, arg1);
        }
        
        public static string ReplicationPanel_ReplicationCompletedFormat(object arg0) {
            return string.Format((IFormatProvider)_resourceCulture, ReplicationPanel_ReplicationCompleted, arg0);
        }
        
        public static string ReplicationPanel_ReplicationProgressFormat(object arg0) {
            return string.Format((IFormatProvider)_resourceCulture, ReplicationPanel_ReplicationProgress, arg0);
        }
        
        public static string RoleProvider_RoleAlreadyExistsFormat(object arg0) {
            return string.Format((IFormatProvider)_resourceCulture, RoleProvider_RoleAlreadyExists, arg0);
        }
        
        public static string Rules_OpenCameraLayoutStatusFormat(object arg0) {
            return string.Format((IFormatProvider)_resourceCulture, Rules_OpenCameraLayoutStatus, arg0);
        }
        
        public static string Rules_OpenMapLayoutStatusFormat(object arg0) {
            return string.Format((IFormatProvider)_resourceCulture, Rules_OpenMapLayoutStatus, arg0);
        }
        
        public static string SaveObvetixSystemEventLogOperation_DescFormat(object arg0) {
            return string.Format((IFormatProvider)_resourceCulture, SaveObvetixSystemEventLogOperation_Desc, arg0);
        }
        
        public static string SettingsPropertyDescriptor_ValueShouldBeInRangeWithParametersFormat(object arg0, object arg1) {
            return string.Format((IFormatProvider)_resourceCulture, SettingsPropertyDescriptor_ValueShouldBeInRangeWithParameters, arg0, arg1);
        }
        
        public static string SystemInformationPage_AllowDumpsFormat(object arg0) {
            return string.Format((IFormatProvider)_resourceCulture, SystemInformationPage_AllowDumps, arg0);
        }
        
        public static string SystemInformationPage_DetectorsFormat(object arg0) {
            return string.Format((IFormatProvider)_resourceCulture, SystemInformationPage_Detectors, arg0);
        }
        
        public static string SystemInformationPage_DriverVersionFormat(object arg0) {
            return string.Format((IFormatProvider)_resourceCulture, SystemInformationPage_DriverVersion, arg0);
        }
        
        public static string SystemInformationPage_SmartVersionFormat(object arg0, object arg1) {
            return string.Format((IFormatProvider)_resourceCulture, SystemInformationPage_SmartVersion, arg0, arg1);
        }
        
        public static string SystemInformationPage_SupportInformationFormat(object arg0, object arg1) {
            return string.Format((IFormatProvider)_resourceCulture, SystemInformationPage_SupportInformation, arg0, arg1);
        }
        
        public static string SystemJournal_ExportProgressFormat(object arg0) {
            return string.Format((IFormatProvider)_resourceCulture, SystemJournal_ExportProgress, arg0);
        }
        
        public static string ToBeExpiredNoticeForm_AnyInactiveNoticeTextFormat(object arg0, object arg1) {
            return string.Format((IFormatProvider)_resourceCulture, ToBeExpiredNoticeForm_AnyInactiveNoticeText, arg0, arg1);
        }
        
        public static string TrayTool_GUIFormat(object arg0) {
            return string.Format((IFormatProvider)_resourceCulture, TrayTool_GUI, arg0);
        }
        
        public static string UnallocatedHostController_CantAddHostToDomainFormat(object arg0) {
            return string.Format((IFormatProvider)_resourceCulture, UnallocatedHostController_CantAddHostToDomain, arg0);
        }
        
        public static string UnallocatedHostGroupController_CantAddHostToDomainFormat(object arg0) {
            return string.Format((IFormatProvider)_resourceCulture, UnallocatedHostGroupController_CantAddHostToDomain, arg0);
        }
        
        public static string UserProvider_UserAlreadyExistsFormat(object arg0) {
            return string.Format((IFormatProvider)_resourceCulture, UserProvider_UserAlreadyExists, arg0);
        }
        
        public static string VideoFrame_BitrateFormat(object arg0) {
            return string.Format((IFormatProvider)_resourceCulture, VideoFrame_Bitrate, arg0);
        }
        
        public static string WebBrowser_CertificateError_DescriptionFormat(object arg0, object arg1, object arg2) {
            return string.Format((IFormatProvider)_resourceCulture, WebBrowser_CertificateError_Description, arg0, arg1, arg2);
        }
    }
}
