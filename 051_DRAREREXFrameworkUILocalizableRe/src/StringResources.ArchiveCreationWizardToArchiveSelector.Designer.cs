namespace DRAREREX.Framework.UI.LocalizableResources {
    public partial class StringResources {
        
        public static string ArchiveCreationWizardView_Text {
            get {
                return ResourceManager.GetString("ArchiveCreationWizardView_Text", _resourceCulture);
            }
        }
        
        public static string ArchiveCreationWizardView_Titel {
            get {
                return ResourceManager.GetString("ArchiveCreationWizardView_Titel", _resourceCulture);
            }
        }
        
        public static string ArchiveCreationWizardView_UsedHeaderLabel_Text {
            get {
                return ResourceManager.GetString("ArchiveCreationWizardView_UsedHeaderLabel_Text", _resourceCulture);
            }
        }
        
        public static string ArchiveDeleteIntervalDialog_Title {
            get {
                return ResourceManager.GetString("ArchiveDeleteIntervalDialog_Title", _resourceCulture);
            }
        }
        
        public static string ArchiveEditor_ArchiveReplications {
            get {
                return ResourceManager.GetString("ArchiveEditor_ArchiveReplications", _resourceCulture);
            }
        }
        
        public static string ArchiveEditor_ArchiveStateLabel {
            get {
                return ResourceManager.GetString("ArchiveEditor_ArchiveStateLabel", _resourceCulture);
            }
        }
        
        public static string ArchiveEditor_Caption {
            get {
                return ResourceManager.GetString("ArchiveEditor_Caption", _resourceCulture);
            }
        }
        
        public static string ArchiveEditor_DepthLabel {
            get {
                return ResourceManager.GetString("ArchiveEditor_DepthLabel", _resourceCulture);
            }
        }
        
        public static string ArchiveEditor_DepthLimitDays {
            get {
                return ResourceManager.GetString("ArchiveEditor_DepthLimitDays", _resourceCulture);
            }
        }
        
        public static string ArchiveEditor_DepthLimitLabel {
            get {
                return ResourceManager.GetString("ArchiveEditor_DepthLimitLabel", _resourceCulture);
            }
        }
        
        public static string ArchiveEditor_FillingLabel {
            get {
                return ResourceManager.GetString("ArchiveEditor_FillingLabel", _resourceCulture);
            }
        }
        
        public static string ArchiveEditor_NameLabel {
            get {
                return ResourceManager.GetString("ArchiveEditor_NameLabel", _resourceCulture);
            }
        }
        
        public static string ArchiveEditor_NewVolume {
            get {
                return ResourceManager.GetString("ArchiveEditor_NewVolume", _resourceCulture);
            }
        }
        
        public static string ArchiveEditor_ProtectedSizeLabel {
            get {
                return ResourceManager.GetString("ArchiveEditor_ProtectedSizeLabel", _resourceCulture);
            }
        }
        
        public static string ArchiveEditor_SizeLabel {
            get {
                return ResourceManager.GetString("ArchiveEditor_SizeLabel", _resourceCulture);
            }
        }
        
        public static string ArchiveEncryptionKeyDialog_AddKeyText {
            get {
                return ResourceManager.GetString("ArchiveEncryptionKeyDialog_AddKeyText", _resourceCulture);
            }
        }
        
        public static string ArchiveEncryptionKeyDialog_Caption {
            get {
                return ResourceManager.GetString("ArchiveEncryptionKeyDialog_Caption", _resourceCulture);
            }
        }
        
        public static string ArchiveEncryptionKeyDialog_EnterKeyText {
            get {
                return ResourceManager.GetString("ArchiveEncryptionKeyDialog_EnterKeyText", _resourceCulture);
            }
        }
        
        public static string ArchiveEncryptionKeyDialog_KeepKeyWarning {
            get {
                return ResourceManager.GetString("ArchiveEncryptionKeyDialog_KeepKeyWarning", _resourceCulture);
            }
        }
        
        public static string ArchiveEncryptionKeyDialog_Key_TipText {
            get {
                return ResourceManager.GetString("ArchiveEncryptionKeyDialog_Key_TipText", _resourceCulture);
            }
        }
        
        public static string ArchiveEncryptionKeyDialog_ReenterKeyText {
            get {
                return ResourceManager.GetString("ArchiveEncryptionKeyDialog_ReenterKeyText", _resourceCulture);
            }
        }
        
        public static string ArchiveExport_AdvancedFormatSettings_CompessionLevel {
            get {
                return ResourceManager.GetString("ArchiveExport_AdvancedFormatSettings_CompessionLevel", _resourceCulture);
            }
        }
        
        public static string ArchiveExport_AdvancedFormatSettings_ConfidentialityObjects {
            get {
                return ResourceManager.GetString("ArchiveExport_AdvancedFormatSettings_ConfidentialityObjects", _resourceCulture);
            }
        }
        
        public static string ArchiveExport_AdvancedFormatSettings_FrameRate {
            get {
                return ResourceManager.GetString("ArchiveExport_AdvancedFormatSettings_FrameRate", _resourceCulture);
            }
        }
        
        public static string ArchiveExport_AdvancedFormatSettings_FrameSkipping {
            get {
                return ResourceManager.GetString("ArchiveExport_AdvancedFormatSettings_FrameSkipping", _resourceCulture);
            }
        }
        
        public static string ArchiveExport_AdvancedFormatSettings_HighlightingAreas {
            get {
                return ResourceManager.GetString("ArchiveExport_AdvancedFormatSettings_HighlightingAreas", _resourceCulture);
            }
        }
        
        public static string ArchiveExport_AdvancedFormatSettings_IncludeAudio {
            get {
                return ResourceManager.GetString("ArchiveExport_AdvancedFormatSettings_IncludeAudio", _resourceCulture);
            }
        }
        
        public static string ArchiveExport_AdvancedFormatSettings_InfoIcon_FrameSkipping_ToolTip {
            get {
                return ResourceManager.GetString("ArchiveExport_AdvancedFormatSettings_InfoIcon_FrameSkipping_ToolTip", _resourceCulture);
            }
        }
        
        public static string ArchiveExport_AdvancedFormatSettings_MaskDetector {
            get {
                return ResourceManager.GetString("ArchiveExport_AdvancedFormatSettings_MaskDetector", _resourceCulture);
            }
        }
        
        public static string ArchiveExport_AdvancedFormatSettings_PlaybackSpeed {
            get {
                return ResourceManager.GetString("ArchiveExport_AdvancedFormatSettings_PlaybackSpeed", _resourceCulture);
            }
        }
        
        public static string ArchiveExport_AdvancedFormatSettings_Resolution {
            get {
                return ResourceManager.GetString("ArchiveExport_AdvancedFormatSettings_Resolution", _resourceCulture);
            }
        }
        
        public static string ArchiveExport_AdvancedFormatSettings_Tracks {
            get {
                return ResourceManager.GetString("ArchiveExport_AdvancedFormatSettings_Tracks", _resourceCulture);
            }
        }
        
        public static string ArchiveExport_AdvancedFormatSettings_VideoCodec {
            get {
                return ResourceManager.GetString("ArchiveExport_AdvancedFormatSettings_VideoCodec", _resourceCulture);
            }
        }
        
        public static string ArchiveExport_AdvancedFormatSettings_VideoCodec_Default {
            get {
                return ResourceManager.GetString("ArchiveExport_AdvancedFormatSettings_VideoCodec_Default", _resourceCulture);
            }
        }
        
        public static string ArchiveExport_AdvancedFormatSettings_VideoFileSize {
            get {
                return ResourceManager.GetString("ArchiveExport_AdvancedFormatSettings_VideoFileSize", _resourceCulture);
            }
        }
        
        public static string ArchiveExport_AdvancedFormatSettings_VideoQuality {
            get {
                return ResourceManager.GetString("ArchiveExport_AdvancedFormatSettings_VideoQuality", _resourceCulture);
            }
        }
        
        public static string ArchiveExport_AdvancedFormatSettings_VideoSpecialOptions {
            get {
                return ResourceManager.GetString("ArchiveExport_AdvancedFormatSettings_VideoSpecialOptions", _resourceCulture);
            }
        }
        
        public static string ArchiveExport_TextOverlaySettings_AddEventSourceTiltes {
            get {
                return ResourceManager.GetString("ArchiveExport_TextOverlaySettings_AddEventSourceTiltes", _resourceCulture);
            }
        }
        
        public static string ArchiveExport_TextOverlaySettings_EventSourceTiltes {
            get {
                return ResourceManager.GetString("ArchiveExport_TextOverlaySettings_EventSourceTiltes", _resourceCulture);
            }
        }
        
        public static string ArchiveExport_TextOverlaySettings_Font {
            get {
                return ResourceManager.GetString("ArchiveExport_TextOverlaySettings_Font", _resourceCulture);
            }
        }
        
        public static string ArchiveExport_TextOverlaySettings_FontColor {
            get {
                return ResourceManager.GetString("ArchiveExport_TextOverlaySettings_FontColor", _resourceCulture);
            }
        }
        
        public static string ArchiveExport_TextOverlaySettings_InfoIcon_OverlayMethodHard_ToolTip {
            get {
                return ResourceManager.GetString("ArchiveExport_TextOverlaySettings_InfoIcon_OverlayMethodHard_ToolTip", _resourceCulture);
            }
        }
        
        public static string ArchiveExport_TextOverlaySettings_InfoIcon_OverlayMethodSoft_ToolTip {
            get {
                return ResourceManager.GetString("ArchiveExport_TextOverlaySettings_InfoIcon_OverlayMethodSoft_ToolTip", _resourceCulture);
            }
        }
        
        public static string ArchiveExport_TextOverlaySettings_MainTiltes {
            get {
                return ResourceManager.GetString("ArchiveExport_TextOverlaySettings_MainTiltes", _resourceCulture);
            }
        }
        
        public static string ArchiveExport_TextOverlaySettings_OverlayMethod {
            get {
                return ResourceManager.GetString("ArchiveExport_TextOverlaySettings_OverlayMethod", _resourceCulture);
            }
        }
        
        public static string ArchiveExport_TextOverlaySettings_OverlayMethodHard {
            get {
                return ResourceManager.GetString("ArchiveExport_TextOverlaySettings_OverlayMethodHard", _resourceCulture);
            }
        }
        
        public static string ArchiveExport_TextOverlaySettings_OverlayMethodNone {
            get {
                return ResourceManager.GetString("ArchiveExport_TextOverlaySettings_OverlayMethodNone", _resourceCulture);
            }
        }
        
        public static string ArchiveExport_TextOverlaySettings_OverlayMethodSoft {
            get {
                return ResourceManager.GetString("ArchiveExport_TextOverlaySettings_OverlayMethodSoft", _resourceCulture);
            }
        }
        
        public static string ArchiveExport_TextOverlaySettings_SubtitleCast_Author {
            get {
                return ResourceManager.GetString("ArchiveExport_TextOverlaySettings_SubtitleCast_Author", _resourceCulture);
            }
        }
        
        public static string ArchiveExport_TextOverlaySettings_SubtitleCast_Bookmark {
            get {
                return ResourceManager.GetString("ArchiveExport_TextOverlaySettings_SubtitleCast_Bookmark", _resourceCulture);
            }
        }
        
        public static string ArchiveExport_TextOverlaySettings_SubtitleCast_CameraId {
            get {
                return ResourceManager.GetString("ArchiveExport_TextOverlaySettings_SubtitleCast_CameraId", _resourceCulture);
            }
        }
        
        public static string ArchiveExport_TextOverlaySettings_SubtitleCast_CameraName {
            get {
                return ResourceManager.GetString("ArchiveExport_TextOverlaySettings_SubtitleCast_CameraName", _resourceCulture);
            }
        }
        
        public static string ArchiveExport_TextOverlaySettings_SubtitleCast_Location {
            get {
                return ResourceManager.GetString("ArchiveExport_TextOverlaySettings_SubtitleCast_Location", _resourceCulture);
            }
        }
        
        public static string ArchiveExport_TextOverlaySettings_SubtitleCast_Timestamp {
            get {
                return ResourceManager.GetString("ArchiveExport_TextOverlaySettings_SubtitleCast_Timestamp", _resourceCulture);
            }
        }
        
        public static string ArchiveExport_TextOverlaySettings_TextBackground {
            get {
                return ResourceManager.GetString("ArchiveExport_TextOverlaySettings_TextBackground", _resourceCulture);
            }
        }
        
        public static string ArchiveExport_TextOverlaySettings_TextOpacity {
            get {
                return ResourceManager.GetString("ArchiveExport_TextOverlaySettings_TextOpacity", _resourceCulture);
            }
        }
        
        public static string ArchiveExportNotes_AdvancedFormatSettingsDialog_Caption {
            get {
                return ResourceManager.GetString("ArchiveExportNotes_AdvancedFormatSettingsDialog_Caption", _resourceCulture);
            }
        }
        
        public static string ArchiveExportNotes_CamerasSelectorDialog_SelectAll {
            get {
                return ResourceManager.GetString("ArchiveExportNotes_CamerasSelectorDialog_SelectAll", _resourceCulture);
            }
        }
        
        public static string ArchiveExportNotes_ExportButton_Text {
            get {
                return ResourceManager.GetString("ArchiveExportNotes_ExportButton_Text", _resourceCulture);
            }
        }
        
        public static string ArchiveExportNotes_ExportCamerasDialog_Caption {
            get {
                return ResourceManager.GetString("ArchiveExportNotes_ExportCamerasDialog_Caption", _resourceCulture);
            }
        }
        
        public static string ArchiveExportNotes_ExportNotesDialog_AddBookmarkMarkers {
            get {
                return ResourceManager.GetString("ArchiveExportNotes_ExportNotesDialog_AddBookmarkMarkers", _resourceCulture);
            }
        }
        
        public static string ArchiveExportNotes_ExportNotesDialog_AddPlayer {
            get {
                return ResourceManager.GetString("ArchiveExportNotes_ExportNotesDialog_AddPlayer", _resourceCulture);
            }
        }
        
        public static string ArchiveExportNotes_ExportNotesDialog_AllInOne {
            get {
                return ResourceManager.GetString("ArchiveExportNotes_ExportNotesDialog_AllInOne", _resourceCulture);
            }
        }
        
        public static string ArchiveExportNotes_ExportNotesDialog_ApplyAndInvertMask {
            get {
                return ResourceManager.GetString("ArchiveExportNotes_ExportNotesDialog_ApplyAndInvertMask", _resourceCulture);
            }
        }
        
        public static string ArchiveExportNotes_ExportNotesDialog_ApplyMask {
            get {
                return ResourceManager.GetString("ArchiveExportNotes_ExportNotesDialog_ApplyMask", _resourceCulture);
            }
        }
        
        public static string ArchiveExportNotes_ExportNotesDialog_Format {
            get {
                return ResourceManager.GetString("ArchiveExportNotes_ExportNotesDialog_Format", _resourceCulture);
            }
        }
        
        public static string ArchiveExportNotes_ExportNotesDialog_IncludeAudio {
            get {
                return ResourceManager.GetString("ArchiveExportNotes_ExportNotesDialog_IncludeAudio", _resourceCulture);
            }
        }
        
        public static string ArchiveExportNotes_ExportNotesDialog_MaskDetector {
            get {
                return ResourceManager.GetString("ArchiveExportNotes_ExportNotesDialog_MaskDetector", _resourceCulture);
            }
        }
        
        public static string ArchiveExportNotes_ExportNotesDialog_MaskOptions {
            get {
                return ResourceManager.GetString("ArchiveExportNotes_ExportNotesDialog_MaskOptions", _resourceCulture);
            }
        }
        
        public static string ArchiveExportNotes_ExportNotesDialog_NotApplyMask {
            get {
                return ResourceManager.GetString("ArchiveExportNotes_ExportNotesDialog_NotApplyMask", _resourceCulture);
            }
        }
        
        public static string ArchiveExportNotes_ExportNotesDialog_Password {
            get {
                return ResourceManager.GetString("ArchiveExportNotes_ExportNotesDialog_Password", _resourceCulture);
            }
        }
        
        public static string ArchiveExportNotes_ExportNotesDialog_Path {
            get {
                return ResourceManager.GetString("ArchiveExportNotes_ExportNotesDialog_Path", _resourceCulture);
            }
        }
        
        public static string ArchiveExportNotes_ExportNotesDialog_Supervisor {
            get {
                return ResourceManager.GetString("ArchiveExportNotes_ExportNotesDialog_Supervisor", _resourceCulture);
            }
        }
        
        public static string ArchiveExportNotes_ExportNotesDialog_Tracks {
            get {
                return ResourceManager.GetString("ArchiveExportNotes_ExportNotesDialog_Tracks", _resourceCulture);
            }
        }
        
        public static string ArchiveExportNotes_TextOverlaySettingsDialog_Caption {
            get {
                return ResourceManager.GetString("ArchiveExportNotes_TextOverlaySettingsDialog_Caption", _resourceCulture);
            }
        }
        
        public static string ArchiveFileValidator_ArchiveFileInUseError {
            get {
                return ResourceManager.GetString("ArchiveFileValidator_ArchiveFileInUseError", _resourceCulture);
            }
        }
        
        public static string ArchiveFileValidator_ArchiveFileNameContainsIncorrectCharacters {
            get {
                return ResourceManager.GetString("ArchiveFileValidator_ArchiveFileNameContainsIncorrectCharacters", _resourceCulture);
            }
        }
        
        public static string ArchiveFileValidator_ArchiveFileNameIsEmpty {
            get {
                return ResourceManager.GetString("ArchiveFileValidator_ArchiveFileNameIsEmpty", _resourceCulture);
            }
        }
        
        public static string ArchiveFileValidator_FormatDiskBeforeUsing {
            get {
                return ResourceManager.GetString("ArchiveFileValidator_FormatDiskBeforeUsing", _resourceCulture);
            }
        }
        
        public static string ArchiveFragmentsSearch_AlertMode {
            get {
                return ResourceManager.GetString("ArchiveFragmentsSearch_AlertMode", _resourceCulture);
            }
        }
        
        public static string ArchiveFragmentsSearch_AlertModeTooltip {
            get {
                return ResourceManager.GetString("ArchiveFragmentsSearch_AlertModeTooltip", _resourceCulture);
            }
        }
        
        public static string ArchiveFragmentsSearch_Alien {
            get {
                return ResourceManager.GetString("ArchiveFragmentsSearch_Alien", _resourceCulture);
            }
        }
        
        public static string ArchiveFragmentsSearch_Barcode {
            get {
                return ResourceManager.GetString("ArchiveFragmentsSearch_Barcode", _resourceCulture);
            }
        }
        
        public static string ArchiveFragmentsSearch_BarcodeMode {
            get {
                return ResourceManager.GetString("ArchiveFragmentsSearch_BarcodeMode", _resourceCulture);
            }
        }
        
        public static string ArchiveFragmentsSearch_BarcodeType {
            get {
                return ResourceManager.GetString("ArchiveFragmentsSearch_BarcodeType", _resourceCulture);
            }
        }
        
        public static string ArchiveFragmentsSearch_BookmarksMode {
            get {
                return ResourceManager.GetString("ArchiveFragmentsSearch_BookmarksMode", _resourceCulture);
            }
        }
        
        public static string ArchiveFragmentsSearch_BookmarksMode_EnterTextMessage {
            get {
                return ResourceManager.GetString("ArchiveFragmentsSearch_BookmarksMode_EnterTextMessage", _resourceCulture);
            }
        }
        
        public static string ArchiveFragmentsSearch_BookmarksModeTooltip {
            get {
                return ResourceManager.GetString("ArchiveFragmentsSearch_BookmarksModeTooltip", _resourceCulture);
            }
        }
        
        public static string ArchiveFragmentsSearch_EventsCount {
            get {
                return ResourceManager.GetString("ArchiveFragmentsSearch_EventsCount", _resourceCulture);
            }
        }
        
        public static string ArchiveFragmentsSearch_FaceContactsMode {
            get {
                return ResourceManager.GetString("ArchiveFragmentsSearch_FaceContactsMode", _resourceCulture);
            }
        }
        
        public static string ArchiveFragmentsSearch_FaceMode {
            get {
                return ResourceManager.GetString("ArchiveFragmentsSearch_FaceMode", _resourceCulture);
            }
        }
        
        public static string ArchiveFragmentsSearch_FindContactsWithInterval {
            get {
                return ResourceManager.GetString("ArchiveFragmentsSearch_FindContactsWithInterval", _resourceCulture);
            }
        }
        
        public static string ArchiveFragmentsSearch_HideVideoChannelElements {
            get {
                return ResourceManager.GetString("ArchiveFragmentsSearch_HideVideoChannelElements", _resourceCulture);
            }
        }
        
        public static string ArchiveFragmentsSearch_ImageMode {
            get {
                return ResourceManager.GetString("ArchiveFragmentsSearch_ImageMode", _resourceCulture);
            }
        }
        
        public static string ArchiveFragmentsSearch_KeepFace {
            get {
                return ResourceManager.GetString("ArchiveFragmentsSearch_KeepFace", _resourceCulture);
            }
        }
        
        public static string ArchiveFragmentsSearch_LPRMode {
            get {
                return ResourceManager.GetString("ArchiveFragmentsSearch_LPRMode", _resourceCulture);
            }
        }
        
        public static string ArchiveFragmentsSearch_MetaSearch {
            get {
                return ResourceManager.GetString("ArchiveFragmentsSearch_MetaSearch", _resourceCulture);
            }
        }
        
        public static string ArchiveFragmentsSearch_MqMode {
            get {
                return ResourceManager.GetString("ArchiveFragmentsSearch_MqMode", _resourceCulture);
            }
        }
        
        public static string ArchiveFragmentsSearch_PersonAppearanceSearch {
            get {
                return ResourceManager.GetString("ArchiveFragmentsSearch_PersonAppearanceSearch", _resourceCulture);
            }
        }
        
        public static string ArchiveFragmentsSearch_SavedSearchPatterns {
            get {
                return ResourceManager.GetString("ArchiveFragmentsSearch_SavedSearchPatterns", _resourceCulture);
            }
        }
        
        public static string ArchiveFragmentsSearch_SearchProgress {
            get {
                return ResourceManager.GetString("ArchiveFragmentsSearch_SearchProgress", _resourceCulture);
            }
        }
        
        public static string ArchiveFragmentsSearch_SearchRange {
            get {
                return ResourceManager.GetString("ArchiveFragmentsSearch_SearchRange", _resourceCulture);
            }
        }
        
        public static string ArchiveFragmentsSearch_ShowHeatMap {
            get {
                return ResourceManager.GetString("ArchiveFragmentsSearch_ShowHeatMap", _resourceCulture);
            }
        }
        
        public static string ArchiveFragmentsSearch_Similarity {
            get {
                return ResourceManager.GetString("ArchiveFragmentsSearch_Similarity", _resourceCulture);
            }
        }
        
        public static string ArchiveFragmentsSearch_SortBySimilarity {
            get {
                return ResourceManager.GetString("ArchiveFragmentsSearch_SortBySimilarity", _resourceCulture);
            }
        }
        
        public static string ArchiveFragmentsSearch_SortByTime {
            get {
                return ResourceManager.GetString("ArchiveFragmentsSearch_SortByTime", _resourceCulture);
            }
        }
        
        public static string ArchiveFragmentsSearch_TamperingMode {
            get {
                return ResourceManager.GetString("ArchiveFragmentsSearch_TamperingMode", _resourceCulture);
            }
        }
        
        public static string ArchiveFragmentsSearch_TemperatureMode {
            get {
                return ResourceManager.GetString("ArchiveFragmentsSearch_TemperatureMode", _resourceCulture);
            }
        }
        
        public static string ArchiveFragmentsSearch_TimeMode {
            get {
                return ResourceManager.GetString("ArchiveFragmentsSearch_TimeMode", _resourceCulture);
            }
        }
        
        public static string ArchiveFragmentsSearch_TimeModeTooltip {
            get {
                return ResourceManager.GetString("ArchiveFragmentsSearch_TimeModeTooltip", _resourceCulture);
            }
        }
        
        public static string ArchiveFragmentsSearch_TitlesMode {
            get {
                return ResourceManager.GetString("ArchiveFragmentsSearch_TitlesMode", _resourceCulture);
            }
        }
        
        public static string ArchiveFragmentsSearch_VehicleMode {
            get {
                return ResourceManager.GetString("ArchiveFragmentsSearch_VehicleMode", _resourceCulture);
            }
        }
        
        public static string ArchiveIteratorExceptionText {
            get {
                return ResourceManager.GetString("ArchiveIteratorExceptionText", _resourceCulture);
            }
        }
        
        public static string ArchiveMenu_Default {
            get {
                return ResourceManager.GetString("ArchiveMenu_Default", _resourceCulture);
            }
        }
        
        public static string ArchiveObjectVolumeEditor_DirectoryNotEmpty {
            get {
                return ResourceManager.GetString("ArchiveObjectVolumeEditor_DirectoryNotEmpty", _resourceCulture);
            }
        }
        
        public static string ArchivePanel_AlertMessage {
            get {
                return ResourceManager.GetString("ArchivePanel_AlertMessage", _resourceCulture);
            }
        }
        
        public static string ArchivePanel_EventFilter {
            get {
                return ResourceManager.GetString("ArchivePanel_EventFilter", _resourceCulture);
            }
        }
        
        public static string ArchivePanel_EventFilterDialogCaption {
            get {
                return ResourceManager.GetString("ArchivePanel_EventFilterDialogCaption", _resourceCulture);
            }
        }
        
        public static string ArchivePanel_EventsRegister {
            get {
                return ResourceManager.GetString("ArchivePanel_EventsRegister", _resourceCulture);
            }
        }
        
        public static string ArchivePanel_EventsRegisterTooltip {
            get {
                return ResourceManager.GetString("ArchivePanel_EventsRegisterTooltip", _resourceCulture);
            }
        }
        
        public static string ArchivePanel_FalseMessage {
            get {
                return ResourceManager.GetString("ArchivePanel_FalseMessage", _resourceCulture);
            }
        }
        
        public static string ArchivePanel_FilterButton_ToolTipTitle {
            get {
                return ResourceManager.GetString("ArchivePanel_FilterButton_ToolTipTitle", _resourceCulture);
            }
        }
        
        public static string ArchivePanel_LPREventMessage {
            get {
                return ResourceManager.GetString("ArchivePanel_LPREventMessage", _resourceCulture);
            }
        }
        
        public static string ArchivePanel_MqEventMessage {
            get {
                return ResourceManager.GetString("ArchivePanel_MqEventMessage", _resourceCulture);
            }
        }
        
        public static string ArchivePanel_SettingsButton_ToolTipTitle {
            get {
                return ResourceManager.GetString("ArchivePanel_SettingsButton_ToolTipTitle", _resourceCulture);
            }
        }
        
        public static string ArchivePanel_SwitchAllToArchive {
            get {
                return ResourceManager.GetString("ArchivePanel_SwitchAllToArchive", _resourceCulture);
            }
        }
        
        public static string ArchivePanel_SwitchAllToLive {
            get {
                return ResourceManager.GetString("ArchivePanel_SwitchAllToLive", _resourceCulture);
            }
        }
        
        public static string ArchivePanel_TimelineCursorPositioningDialogCaption {
            get {
                return ResourceManager.GetString("ArchivePanel_TimelineCursorPositioningDialogCaption", _resourceCulture);
            }
        }
        
        public static string ArchivePanel_TimesliceEventMessage {
            get {
                return ResourceManager.GetString("ArchivePanel_TimesliceEventMessage", _resourceCulture);
            }
        }
        
        public static string ArchivePanel_TitleEventMessage {
            get {
                return ResourceManager.GetString("ArchivePanel_TitleEventMessage", _resourceCulture);
            }
        }
        
        public static string ArchivePanel_Unclassified {
            get {
                return ResourceManager.GetString("ArchivePanel_Unclassified", _resourceCulture);
            }
        }
        
        public static string ArchivePanel_WarningMessage {
            get {
                return ResourceManager.GetString("ArchivePanel_WarningMessage", _resourceCulture);
            }
        }
        
        public static string ArchiveReplication_InvalidTimeRangeError {
            get {
                return ResourceManager.GetString("ArchiveReplication_InvalidTimeRangeError", _resourceCulture);
            }
        }
        
        public static string ArchiveSearchModeAlertSwitcher_UseZoomOnAlertObject_ToolTip {
            get {
                return ResourceManager.GetString("ArchiveSearchModeAlertSwitcher_UseZoomOnAlertObject_ToolTip", _resourceCulture);
            }
        }
        
        public static string ArchiveSearchModeAlertSwitcher_UseZoomOnAlertObject_ToolTipTitle {
            get {
                return ResourceManager.GetString("ArchiveSearchModeAlertSwitcher_UseZoomOnAlertObject_ToolTipTitle", _resourceCulture);
            }
        }
        
        public static string ArchiveSearchModeTimeSwitcher_NumberOfSliceTitle {
            get {
                return ResourceManager.GetString("ArchiveSearchModeTimeSwitcher_NumberOfSliceTitle", _resourceCulture);
            }
        }
        
        public static string ArchiveSearchModeTimeSwitcher_TimeSearch_Info {
            get {
                return ResourceManager.GetString("ArchiveSearchModeTimeSwitcher_TimeSearch_Info", _resourceCulture);
            }
        }
        
        public static string ArchiveSearchRange_Custom {
            get {
                return ResourceManager.GetString("ArchiveSearchRange_Custom", _resourceCulture);
            }
        }
        
        public static string ArchiveSearchRange_Description {
            get {
                return ResourceManager.GetString("ArchiveSearchRange_Description", _resourceCulture);
            }
        }
        
        public static string ArchiveSearchRange_Last1 {
            get {
                return ResourceManager.GetString("ArchiveSearchRange_Last1", _resourceCulture);
            }
        }
        
        public static string ArchiveSearchRange_Last12 {
            get {
                return ResourceManager.GetString("ArchiveSearchRange_Last12", _resourceCulture);
            }
        }
        
        public static string ArchiveSearchRange_Last24 {
            get {
                return ResourceManager.GetString("ArchiveSearchRange_Last24", _resourceCulture);
            }
        }
        
        public static string ArchiveSearchRange_Last3 {
            get {
                return ResourceManager.GetString("ArchiveSearchRange_Last3", _resourceCulture);
            }
        }
        
        public static string ArchiveSearchRange_Last6 {
            get {
                return ResourceManager.GetString("ArchiveSearchRange_Last6", _resourceCulture);
            }
        }
        
        public static string ArchiveSearchRange_Next1 {
            get {
                return ResourceManager.GetString("ArchiveSearchRange_Next1", _resourceCulture);
            }
        }
        
        public static string ArchiveSearchRange_Next15 {
            get {
                return ResourceManager.GetString("ArchiveSearchRange_Next15", _resourceCulture);
            }
        }
        
        public static string ArchiveSearchRange_Next3 {
            get {
                return ResourceManager.GetString("ArchiveSearchRange_Next3", _resourceCulture);
            }
        }
        
        public static string ArchiveSearchRange_Next30 {
            get {
                return ResourceManager.GetString("ArchiveSearchRange_Next30", _resourceCulture);
            }
        }
        
        public static string ArchiveSearchRange_Next5 {
            get {
                return ResourceManager.GetString("ArchiveSearchRange_Next5", _resourceCulture);
            }
        }
        
        public static string ArchiveSearchRange_RangeBegin_ToolTipTitle {
            get {
                return ResourceManager.GetString("ArchiveSearchRange_RangeBegin_ToolTipTitle", _resourceCulture);
            }
        }
        
        public static string ArchiveSearchRange_RangeEnd_ToolTipTitle {
            get {
                return ResourceManager.GetString("ArchiveSearchRange_RangeEnd_ToolTipTitle", _resourceCulture);
            }
        }
        
        public static string ArchiveSearchRange_SelectedTimelineRange {
            get {
                return ResourceManager.GetString("ArchiveSearchRange_SelectedTimelineRange", _resourceCulture);
            }
        }
        
        public static string ArchiveSearchRange_TimelineRange {
            get {
                return ResourceManager.GetString("ArchiveSearchRange_TimelineRange", _resourceCulture);
            }
        }
        
        public static string ArchiveSearchRange_WholeRange {
            get {
                return ResourceManager.GetString("ArchiveSearchRange_WholeRange", _resourceCulture);
            }
        }
        
        public static string ArchiveSelectorView_ArchiveBinding {
            get {
                return ResourceManager.GetString("ArchiveSelectorView_ArchiveBinding", _resourceCulture);
            }
        }
        
        public static string ArchiveSelectorView_RecordingMode {
            get {
                return ResourceManager.GetString("ArchiveSelectorView_RecordingMode", _resourceCulture);
            }
        }
    }
}
