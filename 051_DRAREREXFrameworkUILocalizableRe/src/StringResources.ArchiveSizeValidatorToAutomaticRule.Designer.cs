namespace DRAREREX.Framework.UI.LocalizableResources
{
    public partial class StringResources
    {
        public static string ArchiveSizeValidator_ArchiveSizeGreaterLicenseAgreement => ResourceManager.GetString("ArchiveSizeValidator_ArchiveSizeGreaterLicenseAgreement", _resourceCulture);

        public static string ArchiveSizeValidator_ArchiveSizeMustBeGreaterThan => ResourceManager.GetString("ArchiveSizeValidator_ArchiveSizeMustBeGreaterThan", _resourceCulture);

        public static string ArchiveSizeValidator_DiskFreeSpaceIsNotEnoughForCreatingArchives => ResourceManager.GetString("ArchiveSizeValidator_DiskFreeSpaceIsNotEnoughForCreatingArchives", _resourceCulture);

        public static string ArchiveSizeValidator_DiskIsUsedByOtherArchives => ResourceManager.GetString("ArchiveSizeValidator_DiskIsUsedByOtherArchives", _resourceCulture);

        public static string ArchiveTemplateEditor_ArchiveBlockFileSystem => ResourceManager.GetString("ArchiveTemplateEditor_ArchiveBlockFileSystem", _resourceCulture);

        public static string ArchiveTemplateEditor_ArchiveObjectFileSystem => ResourceManager.GetString("ArchiveTemplateEditor_ArchiveObjectFileSystem", _resourceCulture);

        public static string ArchiveTemplateEditor_ArchiveType => ResourceManager.GetString("ArchiveTemplateEditor_ArchiveType", _resourceCulture);

        public static string ArchiveTemplateEditor_Caption => ResourceManager.GetString("ArchiveTemplateEditor_Caption", _resourceCulture);

        public static string ArchiveTemplateEditor_ColorLabel => ResourceManager.GetString("ArchiveTemplateEditor_ColorLabel", _resourceCulture);

        public static string ArchiveTimeline_Segments_GroupTootipTitle => ResourceManager.GetString("ArchiveTimeline_Segments_GroupTootipTitle", _resourceCulture);

        public static string ArchiveTimeline_Segments_SingleTooltipTitle => ResourceManager.GetString("ArchiveTimeline_Segments_SingleTooltipTitle", _resourceCulture);

        public static string ArchiveTreeComboBox_CombinedArchive => ResourceManager.GetString("ArchiveTreeComboBox_CombinedArchive", _resourceCulture);

        public static string ArchiveTypeDescriptor_ArchiveNameProperty_Descriptions => ResourceManager.GetString("ArchiveTypeDescriptor_ArchiveNameProperty_Descriptions", _resourceCulture);

        public static string ArchiveTypeDescriptor_ArchiveNameProperty_Text => ResourceManager.GetString("ArchiveTypeDescriptor_ArchiveNameProperty_Text", _resourceCulture);

        public static string ArchiveTypeDescriptor_BasicInformationGroup_Title => ResourceManager.GetString("ArchiveTypeDescriptor_BasicInformationGroup_Title", _resourceCulture);

        public static string ArchiveTypeDescriptor_ColorProperty_Descriptions => ResourceManager.GetString("ArchiveTypeDescriptor_ColorProperty_Descriptions", _resourceCulture);

        public static string ArchiveTypeDescriptor_ColorProperty_Text => ResourceManager.GetString("ArchiveTypeDescriptor_ColorProperty_Text", _resourceCulture);

        public static string ArchiveTypeDescriptor_DefaultDisplayName => ResourceManager.GetString("ArchiveTypeDescriptor_DefaultDisplayName", _resourceCulture);

        public static string ArchiveTypeDescriptor_DepthProperty_Descriptions => ResourceManager.GetString("ArchiveTypeDescriptor_DepthProperty_Descriptions", _resourceCulture);

        public static string ArchiveTypeDescriptor_DepthProperty_Text => ResourceManager.GetString("ArchiveTypeDescriptor_DepthProperty_Text", _resourceCulture);

        public static string ArchiveTypeDescriptor_DiskGroup_Title => ResourceManager.GetString("ArchiveTypeDescriptor_DiskGroup_Title", _resourceCulture);

        public static string ArchiveTypeDescriptor_DiskSizeProperty_Descriptions => ResourceManager.GetString("ArchiveTypeDescriptor_DiskSizeProperty_Descriptions", _resourceCulture);

        public static string ArchiveTypeDescriptor_DiskSizeProperty_Text => ResourceManager.GetString("ArchiveTypeDescriptor_DiskSizeProperty_Text", _resourceCulture);

        public static string ArchiveTypeDescriptor_FileName_Description => ResourceManager.GetString("ArchiveTypeDescriptor_FileName_Description", _resourceCulture);

        public static string ArchiveTypeDescriptor_FileName_Text => ResourceManager.GetString("ArchiveTypeDescriptor_FileName_Text", _resourceCulture);

        public static string ArchiveTypeDescriptor_FillingProperty_Descriptions => ResourceManager.GetString("ArchiveTypeDescriptor_FillingProperty_Descriptions", _resourceCulture);

        public static string ArchiveTypeDescriptor_FillingProperty_Text => ResourceManager.GetString("ArchiveTypeDescriptor_FillingProperty_Text", _resourceCulture);

        public static string ArchiveTypeDescriptor_FreeSizeProperty_Descriptions => ResourceManager.GetString("ArchiveTypeDescriptor_FreeSizeProperty_Descriptions", _resourceCulture);

        public static string ArchiveTypeDescriptor_FreeSizeProperty_Text => ResourceManager.GetString("ArchiveTypeDescriptor_FreeSizeProperty_Text", _resourceCulture);

        public static string ArchiveTypeDescriptor_PartitionTypeProperty_Descriptions => ResourceManager.GetString("ArchiveTypeDescriptor_PartitionTypeProperty_Descriptions", _resourceCulture);

        public static string ArchiveTypeDescriptor_PartitionTypeProperty_File => ResourceManager.GetString("ArchiveTypeDescriptor_PartitionTypeProperty_File", _resourceCulture);

        public static string ArchiveTypeDescriptor_PartitionTypeProperty_Partition => ResourceManager.GetString("ArchiveTypeDescriptor_PartitionTypeProperty_Partition", _resourceCulture);

        public static string ArchiveTypeDescriptor_PartitionTypeProperty_Text => ResourceManager.GetString("ArchiveTypeDescriptor_PartitionTypeProperty_Text", _resourceCulture);

        public static string ArchiveTypeDescriptor_SizeProperty_Descriptions => ResourceManager.GetString("ArchiveTypeDescriptor_SizeProperty_Descriptions", _resourceCulture);

        public static string ArchiveTypeDescriptor_SizeProperty_Text => ResourceManager.GetString("ArchiveTypeDescriptor_SizeProperty_Text", _resourceCulture);

        public static string ArchiveTypeDescriptor_VolumeShouldBeFormattedProperty_Descriptions => ResourceManager.GetString("ArchiveTypeDescriptor_VolumeShouldBeFormattedProperty_Descriptions", _resourceCulture);

        public static string ArchiveTypeDescriptor_VolumeShouldBeFormattedProperty_Text => ResourceManager.GetString("ArchiveTypeDescriptor_VolumeShouldBeFormattedProperty_Text", _resourceCulture);

        public static string ArchiveTypeDescriptor_VolumeStatus_Description => ResourceManager.GetString("ArchiveTypeDescriptor_VolumeStatus_Description", _resourceCulture);

        public static string ArchiveTypeDescriptor_VolumeStatus_Text => ResourceManager.GetString("ArchiveTypeDescriptor_VolumeStatus_Text", _resourceCulture);

        public static string ArchiveUsedVolume_Delete => ResourceManager.GetString("ArchiveUsedVolume_Delete", _resourceCulture);

        public static string ArchiveUsedVolume_Format => ResourceManager.GetString("ArchiveUsedVolume_Format", _resourceCulture);

        public static string ArchiveViewRestrictionPropertyDescriptor_Descriprion => ResourceManager.GetString("ArchiveViewRestrictionPropertyDescriptor_Descriprion", _resourceCulture);

        public static string ArchiveViewRestrictionPropertyDescriptor_DisplayName => ResourceManager.GetString("ArchiveViewRestrictionPropertyDescriptor_DisplayName", _resourceCulture);

        public static string ArchiveVolume_AlreadyExistsWarning => ResourceManager.GetString("ArchiveVolume_AlreadyExistsWarning", _resourceCulture);

        public static string ArchiveVolume_ConfirmDeleteLinkedFile => ResourceManager.GetString("ArchiveVolume_ConfirmDeleteLinkedFile", _resourceCulture);

        public static string ArchiveVolume_ErrorDetails_InputOutputError => ResourceManager.GetString("ArchiveVolume_ErrorDetails_InputOutputError", _resourceCulture);

        public static string ArchiveVolume_ErrorDetails_NotAVolume => ResourceManager.GetString("ArchiveVolume_ErrorDetails_NotAVolume", _resourceCulture);

        public static string ArchiveVolume_ErrorDetails_PermissionDenied => ResourceManager.GetString("ArchiveVolume_ErrorDetails_PermissionDenied", _resourceCulture);

        public static string ArchiveVolume_FileSytemType_Block => ResourceManager.GetString("ArchiveVolume_FileSytemType_Block", _resourceCulture);

        public static string ArchiveVolume_FileSytemType_Object => ResourceManager.GetString("ArchiveVolume_FileSytemType_Object", _resourceCulture);

        public static string ArchiveVolume_LackEncryptionLicensesWarning => ResourceManager.GetString("ArchiveVolume_LackEncryptionLicensesWarning", _resourceCulture);

        public static string ArchiveVolume_ResizeStatus_NoSpace => ResourceManager.GetString("ArchiveVolume_ResizeStatus_NoSpace", _resourceCulture);

        public static string ArchiveVolume_ResizeStatus_NotSupported => ResourceManager.GetString("ArchiveVolume_ResizeStatus_NotSupported", _resourceCulture);

        public static string ArchiveVolume_ResizeStatus_OperationInProgress => ResourceManager.GetString("ArchiveVolume_ResizeStatus_OperationInProgress", _resourceCulture);

        public static string ArchiveVolume_ResizeStatus_TryLater => ResourceManager.GetString("ArchiveVolume_ResizeStatus_TryLater", _resourceCulture);

        public static string ArchiveVolume_SizeReduction_Warning => ResourceManager.GetString("ArchiveVolume_SizeReduction_Warning", _resourceCulture);

        public static string ArchiveVolume_Status_Encrypted => ResourceManager.GetString("ArchiveVolume_Status_Encrypted", _resourceCulture);

        public static string ArchiveVolume_Status_Error => ResourceManager.GetString("ArchiveVolume_Status_Error", _resourceCulture);

        public static string ArchiveVolume_Status_FailoverMode => ResourceManager.GetString("ArchiveVolume_Status_FailoverMode", _resourceCulture);

        public static string ArchiveVolume_Status_FileError => ResourceManager.GetString("ArchiveVolume_Status_FileError", _resourceCulture);

        public static string ArchiveVolume_Status_Formatting => ResourceManager.GetString("ArchiveVolume_Status_Formatting", _resourceCulture);

        public static string ArchiveVolume_Status_Loaded => ResourceManager.GetString("ArchiveVolume_Status_Loaded", _resourceCulture);

        public static string ArchiveVolume_Status_Maintenance => ResourceManager.GetString("ArchiveVolume_Status_Maintenance", _resourceCulture);

        public static string ArchiveVolume_Status_Opening => ResourceManager.GetString("ArchiveVolume_Status_Opening", _resourceCulture);

        public static string ArchiveVolume_Status_Ready => ResourceManager.GetString("ArchiveVolume_Status_Ready", _resourceCulture);

        public static string ArchiveVolume_Status_Unloaded => ResourceManager.GetString("ArchiveVolume_Status_Unloaded", _resourceCulture);

        public static string ArchiveVolume_Status_WillBeDeleted => ResourceManager.GetString("ArchiveVolume_Status_WillBeDeleted", _resourceCulture);

        public static string ArchiveVolume_Status_WillBeFormatted => ResourceManager.GetString("ArchiveVolume_Status_WillBeFormatted", _resourceCulture);

        public static string ArchiveVolume_StatusReady => ResourceManager.GetString("ArchiveVolume_StatusReady", _resourceCulture);

        public static string ArchiveVolume_TestConnection_Success => ResourceManager.GetString("ArchiveVolume_TestConnection_Success", _resourceCulture);

        public static string ArchiveVolumeEditor_ArchiveSizeTitle => ResourceManager.GetString("ArchiveVolumeEditor_ArchiveSizeTitle", _resourceCulture);

        public static string ArchiveVolumeEditor_ArchiveSizeWarning => ResourceManager.GetString("ArchiveVolumeEditor_ArchiveSizeWarning", _resourceCulture);

        public static string ArchiveVolumeEditor_CreateFileArchivePermissionError => ResourceManager.GetString("ArchiveVolumeEditor_CreateFileArchivePermissionError", _resourceCulture);

        public static string ArchiveVolumeEditor_FreeSpaceTitle => ResourceManager.GetString("ArchiveVolumeEditor_FreeSpaceTitle", _resourceCulture);

        public static string ArchiveVolumeEditor_ReadOnly => ResourceManager.GetString("ArchiveVolumeEditor_ReadOnly", _resourceCulture);

        public static string ArchiveVolumeEditor_ShouldFormat => ResourceManager.GetString("ArchiveVolumeEditor_ShouldFormat", _resourceCulture);

        public static string ArchiveVolumeEditor_UsedSpaceTitle => ResourceManager.GetString("ArchiveVolumeEditor_UsedSpaceTitle", _resourceCulture);

        public static string ArchiveVolumeEditor_VolumeTypePartition => ResourceManager.GetString("ArchiveVolumeEditor_VolumeTypePartition", _resourceCulture);

        public static string AttentionFormattingArchiveVolumes_Caption => ResourceManager.GetString("AttentionFormattingArchiveVolumes_Caption", _resourceCulture);

        public static string AttentionFormattingArchiveVolumes_ConfirmAgreementText => ResourceManager.GetString("AttentionFormattingArchiveVolumes_ConfirmAgreementText", _resourceCulture);

        public static string AttentionFormattingArchiveVolumes_DenyFormatText => ResourceManager.GetString("AttentionFormattingArchiveVolumes_DenyFormatText", _resourceCulture);

        public static string AttentionFormattingArchiveVolumes_FormatText => ResourceManager.GetString("AttentionFormattingArchiveVolumes_FormatText", _resourceCulture);

        public static string AttentionFormattingArchiveVolumes_WarningMessageText => ResourceManager.GetString("AttentionFormattingArchiveVolumes_WarningMessageText", _resourceCulture);

        public static string AttentionMessageBuilder_ChooseFormattingArchive => ResourceManager.GetString("AttentionMessageBuilder_ChooseFormattingArchive", _resourceCulture);

        public static string AttentionMessageBuilder_DiskPrefix => ResourceManager.GetString("AttentionMessageBuilder_DiskPrefix", _resourceCulture);

        public static string AttentionMessageBuilder_FilePrefix => ResourceManager.GetString("AttentionMessageBuilder_FilePrefix", _resourceCulture);

        public static string AudioParametersEditor_AudioSensitivity => ResourceManager.GetString("AudioParametersEditor_AudioSensitivity", _resourceCulture);

        public static string AudioParametersEditor_AudioSource => ResourceManager.GetString("AudioParametersEditor_AudioSource", _resourceCulture);

        public static string AudioParametersEditor_Caption => ResourceManager.GetString("AudioParametersEditor_Caption", _resourceCulture);

        public static string AudioParametersEditor_NotSelected => ResourceManager.GetString("AudioParametersEditor_NotSelected", _resourceCulture);

        public static string AudioParametersEditor_RestartClient => ResourceManager.GetString("AudioParametersEditor_RestartClient", _resourceCulture);

        public static string AutoLayoutPanel_OpenLayoutRuleExecuted => ResourceManager.GetString("AutoLayoutPanel_OpenLayoutRuleExecuted", _resourceCulture);

        public static string AutomaticConnectionSettingsEditor_Caption => ResourceManager.GetString("AutomaticConnectionSettingsEditor_Caption", _resourceCulture);

        public static string AutomaticRule_Acfa_PerformAction => ResourceManager.GetString("AutomaticRule_Acfa_PerformAction", _resourceCulture);

        public static string AutomaticRule_AddToCameraMenu => ResourceManager.GetString("AutomaticRule_AddToCameraMenu", _resourceCulture);

        public static string AutomaticRule_AddToGeneralMenu => ResourceManager.GetString("AutomaticRule_AddToGeneralMenu", _resourceCulture);

        public static string AutomaticRule_AlertPriority_EAlertPriority_AlertPriorityUnspecified => ResourceManager.GetString("AutomaticRule_AlertPriority_EAlertPriority_AlertPriorityUnspecified", _resourceCulture);

        public static string AutomaticRule_DefaultMessageText => ResourceManager.GetString("AutomaticRule_DefaultMessageText", _resourceCulture);

        public static string AutomaticRule_ExeFilter => ResourceManager.GetString("AutomaticRule_ExeFilter", _resourceCulture);

        public static string AutomaticRule_GoToPreset => ResourceManager.GetString("AutomaticRule_GoToPreset", _resourceCulture);

        public static string AutomaticRule_GoToPreset_PresetNumberFieldName => ResourceManager.GetString("AutomaticRule_GoToPreset_PresetNumberFieldName", _resourceCulture);

        public static string AutomaticRule_GoToPreset_TelemetryNameFieldName => ResourceManager.GetString("AutomaticRule_GoToPreset_TelemetryNameFieldName", _resourceCulture);

        public static string AutomaticRule_Handle_OnAlways => ResourceManager.GetString("AutomaticRule_Handle_OnAlways", _resourceCulture);

        public static string AutomaticRule_Handle_OnProtectionOnly => ResourceManager.GetString("AutomaticRule_Handle_OnProtectionOnly", _resourceCulture);

        public static string AutomaticRule_Handle_OnTimezone => ResourceManager.GetString("AutomaticRule_Handle_OnTimezone", _resourceCulture);

        public static string AutomaticRule_Handle_TimezoneLabel => ResourceManager.GetString("AutomaticRule_Handle_TimezoneLabel", _resourceCulture);

        public static string AutomaticRule_Handle_TypeLabel => ResourceManager.GetString("AutomaticRule_Handle_TypeLabel", _resourceCulture);

        public static string AutomaticRule_Heartbeat => ResourceManager.GetString("AutomaticRule_Heartbeat", _resourceCulture);

        public static string AutomaticRule_MonitorNumber => ResourceManager.GetString("AutomaticRule_MonitorNumber", _resourceCulture);

        public static string AutomaticRule_OpenLayout => ResourceManager.GetString("AutomaticRule_OpenLayout", _resourceCulture);

        public static string AutomaticRule_OpenLayout_Description => ResourceManager.GetString("AutomaticRule_OpenLayout_Description", _resourceCulture);

        public static string AutomaticRule_PtzTour => ResourceManager.GetString("AutomaticRule_PtzTour", _resourceCulture);

        public static string AutomaticRule_PtzTour_CommandFieldName => ResourceManager.GetString("AutomaticRule_PtzTour_CommandFieldName", _resourceCulture);

        public static string AutomaticRule_PtzTour_Start => ResourceManager.GetString("AutomaticRule_PtzTour_Start", _resourceCulture);

        public static string AutomaticRule_PtzTour_Stop => ResourceManager.GetString("AutomaticRule_PtzTour_Stop", _resourceCulture);

        public static string AutomaticRule_PtzTour_TourNameFieldName => ResourceManager.GetString("AutomaticRule_PtzTour_TourNameFieldName", _resourceCulture);

        public static string AutomaticRule_PushEvent_AllInOne => ResourceManager.GetString("AutomaticRule_PushEvent_AllInOne", _resourceCulture);

        public static string AutomaticRule_Random => ResourceManager.GetString("AutomaticRule_Random", _resourceCulture);

        public static string AutomaticRule_RecordToArchive => ResourceManager.GetString("AutomaticRule_RecordToArchive", _resourceCulture);

        public static string AutomaticRule_RecordToArchive_ArchiveRecordModeFieldName => ResourceManager.GetString("AutomaticRule_RecordToArchive_ArchiveRecordModeFieldName", _resourceCulture);

        public static string AutomaticRule_RecordToArchive_CameraFieldName => ResourceManager.GetString("AutomaticRule_RecordToArchive_CameraFieldName", _resourceCulture);

        public static string AutomaticRule_RecordToArchive_RecordInArchiveFieldName => ResourceManager.GetString("AutomaticRule_RecordToArchive_RecordInArchiveFieldName", _resourceCulture);

        public static string AutomaticRule_RecordToArchive_RecordToArchiveMode_Record => ResourceManager.GetString("AutomaticRule_RecordToArchive_RecordToArchiveMode_Record", _resourceCulture);

        public static string AutomaticRule_RecordToArchive_RecordToArchiveMode_RecordAndAlert => ResourceManager.GetString("AutomaticRule_RecordToArchive_RecordToArchiveMode_RecordAndAlert", _resourceCulture);

        public static string AutomaticRule_RecordToArchive_RecordToArchiveMode_RecordAndAlertIfNoActive => ResourceManager.GetString("AutomaticRule_RecordToArchive_RecordToArchiveMode_RecordAndAlertIfNoActive", _resourceCulture);

        public static string AutomaticRule_RecordToArchive_WriteToArchiveAfterFieldName => ResourceManager.GetString("AutomaticRule_RecordToArchive_WriteToArchiveAfterFieldName", _resourceCulture);

        public static string AutomaticRule_RecordToArchive_WriteToArchiveAfterName => ResourceManager.GetString("AutomaticRule_RecordToArchive_WriteToArchiveAfterName", _resourceCulture);

        public static string AutomaticRule_RecordToArchive_WriteToArchiveBeforeFieldName => ResourceManager.GetString("AutomaticRule_RecordToArchive_WriteToArchiveBeforeFieldName", _resourceCulture);

        public static string AutomaticRule_RecordToArchive_WriteToArchiveBeforeName => ResourceManager.GetString("AutomaticRule_RecordToArchive_WriteToArchiveBeforeName", _resourceCulture);

        public static string AutomaticRule_RunProgram => ResourceManager.GetString("AutomaticRule_RunProgram", _resourceCulture);

        public static string AutomaticRule_RunProgram_CommandLine => ResourceManager.GetString("AutomaticRule_RunProgram_CommandLine", _resourceCulture);

        public static string AutomaticRule_RunProgram_CommandLineFieldName => ResourceManager.GetString("AutomaticRule_RunProgram_CommandLineFieldName", _resourceCulture);

        public static string AutomaticRule_RunProgram_ExePath => ResourceManager.GetString("AutomaticRule_RunProgram_ExePath", _resourceCulture);

        public static string AutomaticRule_RunProgramServer => ResourceManager.GetString("AutomaticRule_RunProgramServer", _resourceCulture);

        public static string AutomaticRule_SendEmail => ResourceManager.GetString("AutomaticRule_SendEmail", _resourceCulture);

        public static string AutomaticRule_SendEmail_AllInOne => ResourceManager.GetString("AutomaticRule_SendEmail_AllInOne", _resourceCulture);

        public static string AutomaticRule_SendEmail_DefaultEmailMessageSubject => ResourceManager.GetString("AutomaticRule_SendEmail_DefaultEmailMessageSubject", _resourceCulture);

        public static string AutomaticRule_SendEmail_EmailTextFieldName => ResourceManager.GetString("AutomaticRule_SendEmail_EmailTextFieldName", _resourceCulture);

        public static string AutomaticRule_SendEmail_SmtpNotifierName => ResourceManager.GetString("AutomaticRule_SendEmail_SmtpNotifierName", _resourceCulture);

        public static string AutomaticRule_SendEmail_SubjectFieldName => ResourceManager.GetString("AutomaticRule_SendEmail_SubjectFieldName", _resourceCulture);

        public static string AutomaticRule_SendEmail_To => ResourceManager.GetString("AutomaticRule_SendEmail_To", _resourceCulture);

        public static string AutomaticRule_SendPushNotification => ResourceManager.GetString("AutomaticRule_SendPushNotification", _resourceCulture);

        public static string AutomaticRule_SendPushNotification_Body => ResourceManager.GetString("AutomaticRule_SendPushNotification_Body", _resourceCulture);

        public static string AutomaticRule_SendPushNotification_Subtitle => ResourceManager.GetString("AutomaticRule_SendPushNotification_Subtitle", _resourceCulture);

        public static string AutomaticRule_SendPushNotification_Title => ResourceManager.GetString("AutomaticRule_SendPushNotification_Title", _resourceCulture);

        public static string AutomaticRule_StopVoiceFromClientNotification => ResourceManager.GetString("AutomaticRule_StopVoiceFromClientNotification", _resourceCulture);

        public static string AutomaticRule_SwitchingRelay => ResourceManager.GetString("AutomaticRule_SwitchingRelay", _resourceCulture);

        public static string AutomaticRule_SwitchingRelay_AtTheTimeFieldName => ResourceManager.GetString("AutomaticRule_SwitchingRelay_AtTheTimeFieldName", _resourceCulture);

        public static string AutomaticRule_SwitchingRelay_SwitchRelayFieldName => ResourceManager.GetString("AutomaticRule_SwitchingRelay_SwitchRelayFieldName", _resourceCulture);

        public static string AutomaticRule_VoiceFromClientNotification => ResourceManager.GetString("AutomaticRule_VoiceFromClientNotification", _resourceCulture);

        public static string AutomaticRule_VoiceFromClientNotification_MicName => ResourceManager.GetString("AutomaticRule_VoiceFromClientNotification_MicName", _resourceCulture);

        public static string AutomaticRule_VoiceFromClientNotification_Sensivity => ResourceManager.GetString("AutomaticRule_VoiceFromClientNotification_Sensivity", _resourceCulture);

        public static string AutomaticRule_VoiceNotification => ResourceManager.GetString("AutomaticRule_VoiceNotification", _resourceCulture);

        public static string AutomaticRule_VoiceNotification_AudioSource => ResourceManager.GetString("AutomaticRule_VoiceNotification_AudioSource", _resourceCulture);

        public static string AutomaticRule_VoiceNotification_DurationFieldName => ResourceManager.GetString("AutomaticRule_VoiceNotification_DurationFieldName", _resourceCulture);

        public static string AutomaticRule_VoiceNotification_SpeakerNotifierFieldName => ResourceManager.GetString("AutomaticRule_VoiceNotification_SpeakerNotifierFieldName", _resourceCulture);

        public static string AutomaticRule_VoiceOnClientStartNotification => ResourceManager.GetString("AutomaticRule_VoiceOnClientStartNotification", _resourceCulture);

        public static string AutomaticRule_VoiceOnClientStopNotification => ResourceManager.GetString("AutomaticRule_VoiceOnClientStopNotification", _resourceCulture);

        public static string AutomaticRule_VoiceOnServerNotification => ResourceManager.GetString("AutomaticRule_VoiceOnServerNotification", _resourceCulture);
    }
}
