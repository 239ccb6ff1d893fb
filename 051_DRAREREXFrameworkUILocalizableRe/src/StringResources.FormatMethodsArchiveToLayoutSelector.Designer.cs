#pragma warning disable 1591

namespace DRAREREX.Framework.UI.LocalizableResources {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings.
    /// </summary>
    public partial class StringResources {
        
        public static string ArchiveTypeDescriptor_DiskGroup_TitleFormat(object arg0) {
            return string.Format(_resourceCulture, ArchiveTypeDescriptor_DiskGroup_Title, arg0);
        }
        
        public static string ArchiveTypeDescriptor_DiskSizeProperty_DescriptionsFormat(object arg0) {
            return string.Format(_resourceCulture, ArchiveTypeDescriptor_DiskSizeProperty_Descriptions, arg0);
        }
        
        public static string ArchiveVolume_SizeReduction_WarningFormat(object arg0) {
            return string.Format(_resourceCulture, ArchiveVolume_SizeReduction_Warning, arg0);
        }
        
        public static string ArchiveVolume_StatusReadyFormat(object arg0) {
            return string.Format(_resourceCulture, ArchiveVolume_StatusReady, arg0);
        }
        
        public static string AttentionMessageBuilder_ChooseFormattingArchiveFormat(object arg0) {
            return string.Format(_resourceCulture, AttentionMessageBuilder_ChooseFormattingArchive, arg0);
        }
        
        public static string AttentionMessageBuilder_DiskPrefixFormat(object arg0) {
            return string.Format(_resourceCulture, AttentionMessageBuilder_DiskPrefix, arg0);
        }
        
        public static string AttentionMessageBuilder_FilePrefixFormat(object arg0) {
            return string.Format(_resourceCulture, AttentionMessageBuilder_FilePrefix, arg0);
        }
        
        public static string AutomaticRule_DefaultMessageTextFormat(object arg0, object arg1) {
            return string.Format(_resourceCulture, AutomaticRule_DefaultMessageText, arg0, arg1);
        }
        
        public static string ObvetixCloudConfiguration_TopDescriptionFormat(object arg0) {
            return string.Format(_resourceCulture, ObvetixCloudConfiguration_TopDescription, arg0);
        }
        
        public static string ObvetixCloudSetingsEditor_AdditionalInformationFormat(object arg0) {
            return string.Format(_resourceCulture, ObvetixCloudSetingsEditor_AdditionalInformation, arg0);
        }
        
        public static string ObvetixCloudSetingsEditor_CaptionFormat(object arg0) {
            return string.Format(_resourceCulture, ObvetixCloudSetingsEditor_Caption, arg0);
        }
        
        public static string ObvetixCloudSetingsEditor_ConfigurationErrorFormat(object arg0) {
            return string.Format(_resourceCulture, ObvetixCloudSetingsEditor_ConfigurationError, arg0);
        }
        
        public static string ObvetixCloudSetingsEditor_ConnectDomainProgressFormat(object arg0) {
            return string.Format(_resourceCulture, ObvetixCloudSetingsEditor_ConnectDomainProgress, arg0);
        }
        
        public static string ObvetixCloudSetingsEditor_ConnectionErrorFormat(object arg0) {
            return string.Format(_resourceCulture, ObvetixCloudSetingsEditor_ConnectionError, arg0);
        }
        
        public static string ObvetixCloudSetingsEditor_DisconnectDomainProgressFormat(object arg0) {
            return string.Format(_resourceCulture, ObvetixCloudSetingsEditor_DisconnectDomainProgress, arg0);
        }
        
        public static string ObvetixCloudSetingsEditor_DomainProgressErrorFormat(object arg0) {
            return string.Format(_resourceCulture, ObvetixCloudSetingsEditor_DomainProgressError, arg0);
        }
        
        public static string ObvetixCloudSetingsEditor_StatusCloudConnectedFormat(object arg0) {
            return string.Format(_resourceCulture, ObvetixCloudSetingsEditor_StatusCloudConnected, arg0);
        }
        
        public static string ObvetixCloudSetingsEditor_StatusCloudDisconnectedFormat(object arg0) {
            return string.Format(_resourceCulture, ObvetixCloudSetingsEditor_StatusCloudDisconnected, arg0);
        }
        
        public static string ObvetixCloudSetingsEditor_StatusServerConnectedFormat(object arg0) {
            return string.Format(_resourceCulture, ObvetixCloudSetingsEditor_StatusServerConnected, arg0);
        }
        
        public static string ObvetixCloudSetingsEditor_StatusServerDisconnectedFormat(object arg0) {
            return string.Format(_resourceCulture, ObvetixCloudSetingsEditor_StatusServerDisconnected, arg0);
        }
        
        public static string BookmarkList_TotalBookmarksFoundFormat(object arg0) {
            return string.Format(_resourceCulture, BookmarkList_TotalBookmarksFound, arg0);
        }
        
        public static string CameraToArchiveBindingGroupEditor_ApplyButtonTextFormat(object arg0) {
            return string.Format(_resourceCulture, CameraToArchiveBindingGroupEditor_ApplyButtonText, arg0);
        }
        
        public static string ChooseLicenseUtilityModePage_ErrorOpeningPdfFormat(object arg0) {
            return string.Format(_resourceCulture, ChooseLicenseUtilityModePage_ErrorOpeningPdf, arg0);
        }
        
        public static string CollectingLogsPage_ProgressTable_CompleteFormat(object arg0) {
            return string.Format(_resourceCulture, CollectingLogsPage_ProgressTable_Complete, arg0);
        }
        
        public static string ConfigurationService_ServerDetailsFormat(object arg0) {
            return string.Format(_resourceCulture, ConfigurationService_ServerDetails, arg0);
        }
        
        public static string ConnectionForm_AddingToDomainFormat(object arg0) {
            return string.Format(_resourceCulture, ConnectionForm_AddingToDomain, arg0);
        }
        
        public static string ConnectionForm_ConnectingToFormat(object arg0) {
            return string.Format(_resourceCulture, ConnectionForm_ConnectingTo, arg0);
        }
        
        public static string ConnectionForm_ConnectionErrorMessageFormat(object arg0) {
            return string.Format(_resourceCulture, ConnectionForm_ConnectionErrorMessage, arg0);
        }
        
        public static string ConnectionForm_ConnectionFailedToFormat(object arg0) {
            return string.Format(_resourceCulture, ConnectionForm_ConnectionFailedTo, arg0);
        }
        
        public static string ConnectionForm_DifferentServerVersionSoUpgradeFormat(object arg0, object arg1) {
            return string.Format(_resourceCulture, ConnectionForm_DifferentServerVersionSoUpgrade, arg0, arg1);
        }
        
        public static string ConnectionForm_LdapErrorFormat(object arg0) {
            return string.Format(_resourceCulture, ConnectionForm_LdapError, arg0);
        }
        
        public static string ConnectionForm_NgpServiceInvalidMachineNameFormat(object arg0) {
            return string.Format(_resourceCulture, ConnectionForm_NgpServiceInvalidMachineName, arg0);
        }
        
        public static string ConnectionForm_NgpServiceIsNotRunningFormat(object arg0) {
            return string.Format(_resourceCulture, ConnectionForm_NgpServiceIsNotRunning, arg0);
        }
        
        public static string ConnectionForm_NgpServiceNotFoundFormat(object arg0) {
            return string.Format(_resourceCulture, ConnectionForm_NgpServiceNotFound, arg0);
        }
        
        public static string ConnectionForm_SystemIntegrityCompromisedFormat(object arg0) {
            return string.Format(_resourceCulture, ConnectionForm_SystemIntegrityCompromised, arg0);
        }
        
        public static string ConnectionForm_SystemIntegrityCompromised_NonVitalServicesStoppedFormat(object arg0) {
            return string.Format(_resourceCulture, ConnectionForm_SystemIntegrityCompromised_NonVitalServicesStopped, arg0);
        }
        
        public static string ConnectionForm_SystemIntegrityHostStatusFormat(object arg0) {
            return string.Format(_resourceCulture, ConnectionForm_SystemIntegrityHostStatus, arg0);
        }
        
        public static string ConnectionForm_UserNameHintFormat(object arg0) {
            return string.Format(_resourceCulture, ConnectionForm_UserNameHint, arg0);
        }
        
        public static string ConnectionForm_UserPasswordHintFormat(object arg0) {
            return string.Format(_resourceCulture, ConnectionForm_UserPasswordHint, arg0);
        }
        
        public static string CreateMap_OutOfMemoryExceptionFormat(object arg0) {
            return string.Format(_resourceCulture, CreateMap_OutOfMemoryException, arg0);
        }
        
        public static string DemoModeNoticeForm_AnyInactiveNoticeTextFormat(object arg0) {
            return string.Format(_resourceCulture, DemoModeNoticeForm_AnyInactiveNoticeText, arg0);
        }
        
        public static string DemoModeNoticeForm_LicenseUnavailableNoticeTextFormat(object arg0) {
            return string.Format(_resourceCulture, DemoModeNoticeForm_LicenseUnavailableNoticeText, arg0);
        }
        
        public static string DemoModeNoticeForm_NoticeTextFormat(object arg0, object arg1) {
            return string.Format(_resourceCulture, DemoModeNoticeForm_NoticeText, arg0, arg1);
        }
        
        public static string DemoModeNoticeForm_ServerDemoExpiredFormat(object arg0) {
            return string.Format(_resourceCulture, DemoModeNoticeForm_ServerDemoExpired, arg0);
        }
        
        public static string DemoModeNoticeForm_ServerDemoInactiveFormat(object arg0) {
            return string.Format(_resourceCulture, DemoModeNoticeForm_ServerDemoInactive, arg0);
        }
        
        public static string DemoModeNoticeForm_ServerInvalidKeyFormat(object arg0) {
            return string.Format(_resourceCulture, DemoModeNoticeForm_ServerInvalidKey, arg0);
        }
        
        public static string DesktopLayoutConfiguration_ToolTipTitleFormat(object arg0) {
            return string.Format(_resourceCulture, DesktopLayoutConfiguration_ToolTipTitle, arg0);
        }
        
        public static string DeviceConfiguration_IpDeviceTemplate_NameFormat(object arg0) {
            return string.Format(_resourceCulture, DeviceConfiguration_IpDeviceTemplate_Name, arg0);
        }
        
        public static string DeviceConfigurationDialog_CsvExportErrorFormat(object arg0) {
            return string.Format(_resourceCulture, DeviceConfigurationDialog_CsvExportError, arg0);
        }
        
        public static string DeviceConfigurationDialog_CsvExportSuccessFormat(object arg0) {
            return string.Format(_resourceCulture, DeviceConfigurationDialog_CsvExportSuccess, arg0);
        }
        
        public static string DiskSpaceSelector_DiskNameAndTotalSpaceTemplateFormat(object arg0, object arg1) {
            return string.Format(_resourceCulture, DiskSpaceSelector_DiskNameAndTotalSpaceTemplate, arg0, arg1);
        }
        
        public static string DiskSpaceSelector_FreeSpaceTemplateFormat(object arg0) {
            return string.Format(_resourceCulture, DiskSpaceSelector_FreeSpaceTemplate, arg0);
        }
        
        public static string DiskSpaceSelector_PercentOfArchivePerFreeSpaceTemplateFormat(object arg0) {
            return string.Format(_resourceCulture, DiskSpaceSelector_PercentOfArchivePerFreeSpaceTemplate, arg0);
        }
        
        public static string DiskSpaceSelector_PercentOfArchivePerTotalSpaceTemplateFormat(object arg0) {
            return string.Format(_resourceCulture, DiskSpaceSelector_PercentOfArchivePerTotalSpaceTemplate, arg0);
        }
        
        public static string DiskSpaceSelector_UsedSpaceTemplateFormat(object arg0) {
            return string.Format(_resourceCulture, DiskSpaceSelector_UsedSpaceTemplate, arg0);
        }
        
        public static string DomainBookmarkSettingsEditor_Category_Deletion_WarningFormat(object arg0) {
            return string.Format(_resourceCulture, DomainBookmarkSettingsEditor_Category_Deletion_Warning, arg0);
        }
        
        public static string DomainControl_ActualVsAllowedFormat(object arg0, object arg1) {
            return string.Format(_resourceCulture, DomainControl_ActualVsAllowed, arg0, arg1);
        }
        
        public static string DomainController_KeyExpiredFormat(object arg0) {
            return string.Format(_resourceCulture, DomainController_KeyExpired, arg0);
        }
        
        public static string DomainController_TotalDevices_DemoFormat(object arg0, object arg1) {
            return string.Format(_resourceCulture, DomainController_TotalDevices_Demo, arg0, arg1);
        }
        
        public static string DomainController_TotalDevices_LicensedFormat(object arg0, object arg1) {
            return string.Format(_resourceCulture, DomainController_TotalDevices_Licensed, arg0, arg1);
        }
        
        public static string EnterNewDomainNameDialog_ServerExistsInDomainFormat(object arg0) {
            return string.Format(_resourceCulture, EnterNewDomainNameDialog_ServerExistsInDomain, arg0);
        }
        
        public static string EventsFilterDialog_MoreFormat(object arg0) {
            return string.Format(_resourceCulture, EventsFilterDialog_More, arg0);
        }
        
        public static string ExportSettingsEditor_ImageSizeWarningFormat(object arg0) {
            return string.Format(_resourceCulture, ExportSettingsEditor_ImageSizeWarning, arg0);
        }
        
        public static string ExportSettingsEditor_ToolTip_StatisticPortFormat(object arg0) {
            return string.Format(_resourceCulture, ExportSettingsEditor_ToolTip_StatisticPort, arg0);
        }
        
        public static string FaceAdditionalData_AgeFormat(object arg0) {
            return string.Format(_resourceCulture, FaceAdditionalData_Age, arg0);
        }
        
        public static string FaceAdditionalData_CommentFormat(object arg0) {
            return string.Format(_resourceCulture, FaceAdditionalData_Comment, arg0);
        }
        
        public static string FaceAdditionalData_DepartFormat(object arg0) {
            return string.Format(_resourceCulture, FaceAdditionalData_Depart, arg0);
        }
        
        public static string FaceAdditionalData_DescrFormat(object arg0) {
            return string.Format(_resourceCulture, FaceAdditionalData_Descr, arg0);
        }
        
        public static string FaceAdditionalData_FullNameFormat(object arg0) {
            return string.Format(_resourceCulture, FaceAdditionalData_FullName, arg0);
        }
        
        public static string FaceAdditionalData_GenderFormat(object arg0) {
            return string.Format(_resourceCulture, FaceAdditionalData_Gender, arg0);
        }
        
        public static string FaceAdditionalData_SubCommentFormat(object arg0) {
            return string.Format(_resourceCulture, FaceAdditionalData_SubComment, arg0);
        }
        
        public static string FaceAdditionalData_TitleFormat(object arg0) {
            return string.Format(_resourceCulture, FaceAdditionalData_Title, arg0);
        }
        
        public static string FeatureAccessPropertyDescriptor_DescriptionVideoWallsManagingFormat(object arg0) {
            return string.Format(_resourceCulture, FeatureAccessPropertyDescriptor_DescriptionVideoWallsManaging, arg0);
        }
        
        public static string FileBrowser_FileSizePrefixFormat(object arg0) {
            return string.Format(_resourceCulture, FileBrowser_FileSizePrefix, arg0);
        }
        
        public static string FileNotFoundErrorTextFormat(object arg0) {
            return string.Format(_resourceCulture, FileNotFoundErrorText, arg0);
        }
        
        public static string FilterName_CameraConnectedFormat(object arg0) {
            return string.Format(_resourceCulture, FilterName_CameraConnected, arg0);
        }
        
        public static string FilterName_CameraDisconnectedFormat(object arg0) {
            return string.Format(_resourceCulture, FilterName_CameraDisconnected, arg0);
        }
        
        public static string FilterName_CameraPtzCantMovedFormat(object arg0) {
            return string.Format(_resourceCulture, FilterName_CameraPtzCantMoved, arg0);
        }
        
        public static string FilterName_CameraPtzMovedFormat(object arg0) {
            return string.Format(_resourceCulture, FilterName_CameraPtzMoved, arg0);
        }
        
        public static string FilterName_CameraRecordActivatedFormat(object arg0) {
            return string.Format(_resourceCulture, FilterName_CameraRecordActivated, arg0);
        }
        
        public static string FilterName_CameraRecordDeactivatedFormat(object arg0) {
            return string.Format(_resourceCulture, FilterName_CameraRecordDeactivated, arg0);
        }
        
        public static string FilterName_CameraRelayActivatedFormat(object arg0, object arg1) {
            return string.Format(_resourceCulture, FilterName_CameraRelayActivated, arg0, arg1);
        }
        
        public static string FilterName_CameraRelayDeactivatedFormat(object arg0, object arg1) {
            return string.Format(_resourceCulture, FilterName_CameraRelayDeactivated, arg0, arg1);
        }
        
        public static string FilterName_CameraReviewAlertStateDetectedFormat(object arg0) {
            return string.Format(_resourceCulture, FilterName_CameraReviewAlertStateDetected, arg0);
        }
        
        public static string FilterName_CameraRuleActivatedFormat(object arg0, object arg1) {
            return string.Format(_resourceCulture, FilterName_CameraRuleActivated, arg0, arg1);
        }
        
        public static string FilterName_CameraRuleAlertDetectedFormat(object arg0) {
            return string.Format(_resourceCulture, FilterName_CameraRuleAlertDetected, arg0);
        }
        
        public static string FilterName_CameraRuleDeactivatedFormat(object arg0, object arg1) {
            return string.Format(_resourceCulture, FilterName_CameraRuleDeactivated, arg0, arg1);
        }
        
        public static string FilterName_CameraRuleEmailSentFormat(object arg0, object arg1) {
            return string.Format(_resourceCulture, FilterName_CameraRuleEmailSent, arg0, arg1);
        }
        
        public static string FilterName_CameraRuleSmsSentFormat(object arg0, object arg1) {
            return string.Format(_resourceCulture, FilterName_CameraRuleSmsSent, arg0, arg1);
        }
        
        public static string FilterName_CameraSensorActivatedFormat(object arg0, object arg1) {
            return string.Format(_resourceCulture, FilterName_CameraSensorActivated, arg0, arg1);
        }
        
        public static string FilterName_CameraSensorDeactivatedFormat(object arg0, object arg1) {
            return string.Format(_resourceCulture, FilterName_CameraSensorDeactivated, arg0, arg1);
        }
        
        public static string FilterName_CameraSensorRuleActivatedFormat(object arg0, object arg1) {
            return string.Format(_resourceCulture, FilterName_CameraSensorRuleActivated, arg0, arg1);
        }
        
        public static string FilterName_CameraSensorRuleDeactivatedFormat(object arg0, object arg1) {
            return string.Format(_resourceCulture, FilterName_CameraSensorRuleDeactivated, arg0, arg1);
        }
        
        public static string FilterName_CameraSensorRuleEmailSentFormat(object arg0, object arg1) {
            return string.Format(_resourceCulture, FilterName_CameraSensorRuleEmailSent, arg0, arg1);
        }
        
        public static string FilterName_CameraSensorRuleSmsSentFormat(object arg0, object arg1) {
            return string.Format(_resourceCulture, FilterName_CameraSensorRuleSmsSent, arg0, arg1);
        }
        
        public static string FilterName_CameraSignalLostFormat(object arg0) {
            return string.Format(_resourceCulture, FilterName_CameraSignalLost, arg0);
        }
        
        public static string FilterName_CameraSignalRestoredFormat(object arg0) {
            return string.Format(_resourceCulture, FilterName_CameraSignalRestored, arg0);
        }
        
        public static string FilterName_CameraUserAlertDetectedFormat(object arg0) {
            return string.Format(_resourceCulture, FilterName_CameraUserAlertDetected, arg0);
        }
        
        public static string FilterName_ClosedAlertStateDetectedFormat(object arg0) {
            return string.Format(_resourceCulture, FilterName_ClosedAlertStateDetected, arg0);
        }
        
        public static string FilterName_DetectorActivatedFormat(object arg0, object arg1) {
            return string.Format(_resourceCulture, FilterName_DetectorActivated, arg0, arg1);
        }
        
        public static string FilterName_DetectorDeactivatedFormat(object arg0, object arg1) {
            return string.Format(_resourceCulture, FilterName_DetectorDeactivated, arg0, arg1);
        }
        
        public static string FilterName_DetectorWorkedFormat(object arg0, object arg1) {
            return string.Format(_resourceCulture, FilterName_DetectorWorked, arg0, arg1);
        }
        
        public static string FilterName_IpDeviceClosedAlertStateDetectedFormat(object arg0) {
            return string.Format(_resourceCulture, FilterName_IpDeviceClosedAlertStateDetected, arg0);
        }
        
        public static string FilterName_IpDeviceConnectedFormat(object arg0) {
            return string.Format(_resourceCulture, FilterName_IpDeviceConnected, arg0);
        }
        
        public static string FilterName_IpDeviceDisconnectedFormat(object arg0) {
            return string.Format(_resourceCulture, FilterName_IpDeviceDisconnected, arg0);
        }
        
        public static string FilterName_IpDeviceRelayActivatedFormat(object arg0, object arg1) {
            return string.Format(_resourceCulture, FilterName_IpDeviceRelayActivated, arg0, arg1);
        }
        
        public static string FilterName_IpDeviceRelayDeactivatedFormat(object arg0, object arg1) {
            return string.Format(_resourceCulture, FilterName_IpDeviceRelayDeactivated, arg0, arg1);
        }
        
        public static string FilterName_IpDeviceReviewAlertStateDetectedFormat(object arg0) {
            return string.Format(_resourceCulture, FilterName_IpDeviceReviewAlertStateDetected, arg0);
        }
        
        public static string FilterName_IpDeviceRuleAlertDetectedFormat(object arg0) {
            return string.Format(_resourceCulture, FilterName_IpDeviceRuleAlertDetected, arg0);
        }
        
        public static string FilterName_IpDeviceSensorActivatedFormat(object arg0, object arg1) {
            return string.Format(_resourceCulture, FilterName_IpDeviceSensorActivated, arg0, arg1);
        }
        
        public static string FilterName_IpDeviceSensorDeactivatedFormat(object arg0, object arg1) {
            return string.Format(_resourceCulture, FilterName_IpDeviceSensorDeactivated, arg0, arg1);
        }
        
        public static string FilterName_IpDeviceSensorRuleActivatedFormat(object arg0, object arg1) {
            return string.Format(_resourceCulture, FilterName_IpDeviceSensorRuleActivated, arg0, arg1);
        }
        
        public static string FilterName_IpDeviceSensorRuleDeactivatedFormat(object arg0, object arg1) {
            return string.Format(_resourceCulture, FilterName_IpDeviceSensorRuleDeactivated, arg0, arg1);
        }
        
        public static string FilterName_IpDeviceSensorRuleEmailSentFormat(object arg0, object arg1) {
            return string.Format(_resourceCulture, FilterName_IpDeviceSensorRuleEmailSent, arg0, arg1);
        }
        
        public static string FilterName_IpDeviceSensorRuleSmsSentFormat(object arg0, object arg1) {
            return string.Format(_resourceCulture, FilterName_IpDeviceSensorRuleSmsSent, arg0, arg1);
        }
        
        public static string FilterName_IpDeviceSignalLostFormat(object arg0) {
            return string.Format(_resourceCulture, FilterName_IpDeviceSignalLost, arg0);
        }
        
        public static string FilterName_IpDeviceSignalRestoredFormat(object arg0) {
            return string.Format(_resourceCulture, FilterName_IpDeviceSignalRestored, arg0);
        }
        
        public static string FinishPage_DescriptionFormat(object arg0, object arg1) {
            return string.Format(_resourceCulture, FinishPage_Description, arg0, arg1);
        }
        
        public static string FinishPage_DescriptionWithErrorFormat(object arg0) {
            return string.Format(_resourceCulture, FinishPage_DescriptionWithError, arg0);
        }
        
        public static string FloatGigabytePostfixFormat(object arg0) {
            return string.Format(_resourceCulture, FloatGigabytePostfix, arg0);
        }
        
        public static string GetGuardantInfoOperation_AllDonglesFoundFormat(object arg0) {
            return string.Format(_resourceCulture, GetGuardantInfoOperation_AllDonglesFound, arg0);
        }
        
        public static string GetGuardantInfoOperation_DongleInfoFormat(object arg0, object arg1, object arg2, object arg3) {
            return string.Format(_resourceCulture, GetGuardantInfoOperation_DongleInfo, arg0, arg1, arg2, arg3);
        }
        
        public static string Global_AndMoreFormat(object arg0) {
            return string.Format(_resourceCulture, Global_AndMore, arg0);
        }
        
        public static string Global_ErrorWhileCreatingObjectFormat(object arg0) {
            return string.Format(_resourceCulture, Global_ErrorWhileCreatingObject, arg0);
        }
        
        public static string Global_ErrorWhileLoadingDataFromFileFormat(object arg0) {
            return string.Format(_resourceCulture, Global_ErrorWhileLoadingDataFromFile, arg0);
        }
        
        public static string Global_ErrorWhileRemovingObjectFormat(object arg0, object arg1) {
            return string.Format(_resourceCulture, Global_ErrorWhileRemovingObject, arg0, arg1);
        }
        
        public static string Global_ErrorWhileSavingDataToFileFormat(object arg0) {
            return string.Format(_resourceCulture, Global_ErrorWhileSavingDataToFile, arg0);
        }
        
        public static string Global_IncorrectFilePathFormat(object arg0) {
            return string.Format(_resourceCulture, Global_IncorrectFilePath, arg0);
        }
        
        public static string Global_SelectedCamerasFormat(object arg0) {
            return string.Format(_resourceCulture, Global_SelectedCameras, arg0);
        }
        
        public static string HostableTypeDescriptor_VideoBuffer_Size_DescriptionFormat(object arg0, object arg1) {
            return string.Format(_resourceCulture, HostableTypeDescriptor_VideoBuffer_Size_Description, arg0, arg1);
        }
        
        public static string HostNotInDomain_DescriptionFormat(object arg0) {
            return string.Format(_resourceCulture, HostNotInDomain_Description, arg0);
        }
        
        public static string HostNotInDomain_MessageFormat(object arg0) {
            return string.Format(_resourceCulture, HostNotInDomain_Message, arg0);
        }
        
        public static string HostTypeDescriptor_ClientVersionFormat(object arg0) {
            return string.Format(_resourceCulture, HostTypeDescriptor_ClientVersion, arg0);
        }
        
        public static string HostTypeDescriptor_CopyrightValueFormat(object arg0) {
            return string.Format(_resourceCulture, HostTypeDescriptor_CopyrightValue, arg0);
        }
        
        public static string IntegerGigabytePostfixFormat(object arg0) {
            return string.Format(_resourceCulture, IntegerGigabytePostfix, arg0);
        }
        
        public static string KoreaGovUserAccountPolicy_ForbiddenUserNameFormat(object arg0) {
            return string.Format(_resourceCulture, KoreaGovUserAccountPolicy_ForbiddenUserName, arg0);
        }
        
        public static string KoreaGovUserAccountPolicy_IncorreсtUserNameFormat(object arg0, object arg1) {
            return string.Format(_resourceCulture, KoreaGovUserAccountPolicy_IncorreсtUserName, arg0, arg1);
        }
        
        public static string KoreaGovUserAccountPolicy_InsufficientPasswordLengthFormat(object arg0) {
            return string.Format(_resourceCulture, KoreaGovUserAccountPolicy_InsufficientPasswordLength, arg0);
        }
        
        public static string KoreaGovUserAccountPolicy_PasswordRuleDigitsFormat(object arg0) {
            return string.Format(_resourceCulture, KoreaGovUserAccountPolicy_PasswordRuleDigits, arg0);
        }
        
        public static string KoreaGovUserAccountPolicy_PasswordRuleLowercaseLettersFormat(object arg0) {
            return string.Format(_resourceCulture, KoreaGovUserAccountPolicy_PasswordRuleLowercaseLetters, arg0);
        }
        
        public static string KoreaGovUserAccountPolicy_PasswordRuleMismatchFormat(object arg0) {
            return string.Format(_resourceCulture, KoreaGovUserAccountPolicy_PasswordRuleMismatch, arg0);
        }
        
        public static string KoreaGovUserAccountPolicy_PasswordRuleSpecialsFormat(object arg0) {
            return string.Format(_resourceCulture, KoreaGovUserAccountPolicy_PasswordRuleSpecials, arg0);
        }
        
        public static string KoreaGovUserAccountPolicy_PasswordRulesRequiredFormat(object arg0, object arg1) {
            return string.Format(_resourceCulture, KoreaGovUserAccountPolicy_PasswordRulesRequired, arg0, arg1);
        }
        
        public static string KoreaGovUserAccountPolicy_PasswordRuleUppercaseLettersFormat(object arg0) {
            return string.Format(_resourceCulture, KoreaGovUserAccountPolicy_PasswordRuleUppercaseLetters, arg0);
        }
        
        public static string LayoutButtonArchive_TooltipTextFormat(object arg0) {
            return string.Format(_resourceCulture, LayoutButtonArchive_TooltipText, arg0);
        }
        
        public static string LayoutSelectorView_Thumbnail_ToolTipIDFormat(object arg0) {
            return string.Format(_resourceCulture, LayoutSelectorView_Thumbnail_ToolTipID, arg0);
        }
    }
}
