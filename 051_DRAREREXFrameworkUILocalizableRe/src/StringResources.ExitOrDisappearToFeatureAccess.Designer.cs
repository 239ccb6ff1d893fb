namespace DRAREREX.Framework.UI.LocalizableResources
{
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public partial class StringResources
    {
        
        /// <summary>
        ///   Looks up a localized string similar to Disappear.
        /// </summary>
        public static string ExitOrDisappearParameterController_Disappear {
            get {
                return ResourceManager.GetString("ExitOrDisappearParameterController_Disappear", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exit.
        /// </summary>
        public static string ExitOrDisappearParameterController_Exit {
            get {
                return ResourceManager.GetString("ExitOrDisappearParameterController_Exit", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Experimental options.
        /// </summary>
        public static string ExperimentalOptionsEditor_Caption {
            get {
                return ResourceManager.GetString("ExperimentalOptionsEditor_Caption", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to These options are intended for technical support usage ONLY. Changes may cause unexpected behavior. Use at your own discretion.
        ///WARNING! Third-party devices could perform working incorrectly..
        /// </summary>
        public static string ExperimentalOptionsEditor_Warning {
            get {
                return ResourceManager.GetString("ExperimentalOptionsEditor_Warning", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to [VideoOS.Platform.Export] Video export directory does not exist, try to create the directory {0}.
        /// </summary>
        public static string ExportExecutor_TryCreateExportDirectory {
            get {
                return ResourceManager.GetString("ExportExecutor_TryCreateExportDirectory", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Advanced format settings....
        /// </summary>
        public static string ExportNotesDialog_AdvancedFormatSettings {
            get {
                return ResourceManager.GetString("ExportNotesDialog_AdvancedFormatSettings", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Frame area to export.
        /// </summary>
        public static string ExportNotesDialog_FrameAreaToExport_Title {
            get {
                return ResourceManager.GetString("ExportNotesDialog_FrameAreaToExport_Title", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Export frame area.
        /// </summary>
        public static string ExportNotesDialog_Print {
            get {
                return ResourceManager.GetString("ExportNotesDialog_Print", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Privacy mask.
        /// </summary>
        public static string ExportNotesDialog_PrivacyMask_Title {
            get {
                return ResourceManager.GetString("ExportNotesDialog_PrivacyMask_Title", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Text Overlay Settings.
        /// </summary>
        public static string ExportNotesDialog_TextOverlaySettings {
            get {
                return ResourceManager.GetString("ExportNotesDialog_TextOverlaySettings", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unmask.
        /// </summary>
        public static string ExportNotesDialog_UnmaskObjects_Title {
            get {
                return ResourceManager.GetString("ExportNotesDialog_UnmaskObjects_Title", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cancel export.
        /// </summary>
        public static string ExportPanel_CancelExportButton {
            get {
                return ResourceManager.GetString("ExportPanel_CancelExportButton", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cancel export process and continue to archive playing session..
        /// </summary>
        public static string ExportPanel_CancelExportButton_ToolTip {
            get {
                return ResourceManager.GetString("ExportPanel_CancelExportButton_ToolTip", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Clear all messages.
        /// </summary>
        public static string ExportPanel_CloseAllMessagesButton_ToolTip {
            get {
                return ResourceManager.GetString("ExportPanel_CloseAllMessagesButton_ToolTip", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Close the current message.
        /// </summary>
        public static string ExportPanel_CloseMessageButton_ToolTip {
            get {
                return ResourceManager.GetString("ExportPanel_CloseMessageButton_ToolTip", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Export completed.
        /// </summary>
        public static string ExportPanel_ExportCompleted {
            get {
                return ResourceManager.GetString("ExportPanel_ExportCompleted", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Export receive error. Server data corrupted or empty. Please restart export.
        /// </summary>
        public static string ExportPanel_ExportError {
            get {
                return ResourceManager.GetString("ExportPanel_ExportError", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Export progress (Remaining time: {0} min.).
        /// </summary>
        public static string ExportPanel_ExportProgress {
            get {
                return ResourceManager.GetString("ExportPanel_ExportProgress", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Next message.
        /// </summary>
        public static string ExportPanel_NextMessageButton_ToolTip {
            get {
                return ResourceManager.GetString("ExportPanel_NextMessageButton_ToolTip", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Open folder.
        /// </summary>
        public static string ExportPanel_OpenFolderButton {
            get {
                return ResourceManager.GetString("ExportPanel_OpenFolderButton", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Open folder with exported data..
        /// </summary>
        public static string ExportPanel_OpenFolderButton_ToolTip {
            get {
                return ResourceManager.GetString("ExportPanel_OpenFolderButton_ToolTip", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Previous message.
        /// </summary>
        public static string ExportPanel_PreviuosMessageButton_ToolTip {
            get {
                return ResourceManager.GetString("ExportPanel_PreviuosMessageButton_ToolTip", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Protect progress (Remaining time: {0} min.).
        /// </summary>
        public static string ExportPanel_ProtectProgress {
            get {
                return ResourceManager.GetString("ExportPanel_ProtectProgress", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to protect remaining time {0} min.).
        /// </summary>
        public static string ExportPanel_ProtectRemainingTime {
            get {
                return ResourceManager.GetString("ExportPanel_ProtectRemainingTime", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Saving snapshot is completed.
        /// </summary>
        public static string ExportPanel_SaveObjectSnapshotCompleted {
            get {
                return ResourceManager.GetString("ExportPanel_SaveObjectSnapshotCompleted", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Saving snapshot progress (Remaining time: {0} min.).
        /// </summary>
        public static string ExportPanel_SaveObjectSnapshotProgress {
            get {
                return ResourceManager.GetString("ExportPanel_SaveObjectSnapshotProgress", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Stop export.
        /// </summary>
        public static string ExportPanel_StopExportButton {
            get {
                return ResourceManager.GetString("ExportPanel_StopExportButton", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Stop export process but complete report for the exported data..
        /// </summary>
        public static string ExportPanel_StopExportButton_ToolTip {
            get {
                return ResourceManager.GetString("ExportPanel_StopExportButton_ToolTip", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Print Preview.
        /// </summary>
        public static string ExportPrint_Preview {
            get {
                return ResourceManager.GetString("ExportPrint_Preview", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Print.
        /// </summary>
        public static string ExportPrint_Preview_Print {
            get {
                return ResourceManager.GetString("ExportPrint_Preview_Print", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not enough space on the device: {0}. Required size: {1} Mb. Available space: {2} Mb.
        /// </summary>
        public static string ExportProcessAdapter_NotEnoughSpace {
            get {
                return ResourceManager.GetString("ExportProcessAdapter_NotEnoughSpace", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Frame rate (limit) (0.1 - 60 fps).
        /// </summary>
        public static string ExportSettingsEdito_FrameRate {
            get {
                return ResourceManager.GetString("ExportSettingsEdito_FrameRate", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Video File size (limit).
        /// </summary>
        public static string ExportSettingsEdito_VideoFileSize {
            get {
                return ResourceManager.GetString("ExportSettingsEdito_VideoFileSize", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Export settings.
        /// </summary>
        public static string ExportSettingsEditor_Caption {
            get {
                return ResourceManager.GetString("ExportSettingsEditor_Caption", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Client:.
        /// </summary>
        public static string ExportSettingsEditor_ClientLabel {
            get {
                return ResourceManager.GetString("ExportSettingsEditor_ClientLabel", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Codec.
        /// </summary>
        public static string ExportSettingsEditor_Codec {
            get {
                return ResourceManager.GetString("ExportSettingsEditor_Codec", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Recompression Quality.
        /// </summary>
        public static string ExportSettingsEditor_CodecQuality {
            get {
                return ResourceManager.GetString("ExportSettingsEditor_CodecQuality", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Default.
        /// </summary>
        public static string ExportSettingsEditor_CodecQuality_Default {
            get {
                return ResourceManager.GetString("ExportSettingsEditor_CodecQuality_Default", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to High.
        /// </summary>
        public static string ExportSettingsEditor_CodecQuality_High {
            get {
                return ResourceManager.GetString("ExportSettingsEditor_CodecQuality_High", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Highest.
        /// </summary>
        public static string ExportSettingsEditor_CodecQuality_Highest {
            get {
                return ResourceManager.GetString("ExportSettingsEditor_CodecQuality_Highest", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Low.
        /// </summary>
        public static string ExportSettingsEditor_CodecQuality_Low {
            get {
                return ResourceManager.GetString("ExportSettingsEditor_CodecQuality_Low", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Lowest.
        /// </summary>
        public static string ExportSettingsEditor_CodecQuality_Lowest {
            get {
                return ResourceManager.GetString("ExportSettingsEditor_CodecQuality_Lowest", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Medium.
        /// </summary>
        public static string ExportSettingsEditor_CodecQuality_Medium {
            get {
                return ResourceManager.GetString("ExportSettingsEditor_CodecQuality_Medium", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Medium - High.
        /// </summary>
        public static string ExportSettingsEditor_CodecQuality_Medium_High {
            get {
                return ResourceManager.GetString("ExportSettingsEditor_CodecQuality_Medium_High", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Medium - Low.
        /// </summary>
        public static string ExportSettingsEditor_CodecQuality_Medium_Low {
            get {
                return ResourceManager.GetString("ExportSettingsEditor_CodecQuality_Medium_Low", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Client down logs level:.
        /// </summary>
        public static string ExportSettingsEditor_DownClientLogsLevel {
            get {
                return ResourceManager.GetString("ExportSettingsEditor_DownClientLogsLevel", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Server down logs level:.
        /// </summary>
        public static string ExportSettingsEditor_DownServerLogsLevel {
            get {
                return ResourceManager.GetString("ExportSettingsEditor_DownServerLogsLevel", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Drop client log every.
        /// </summary>
        public static string ExportSettingsEditor_DropClientLogLabel {
            get {
                return ResourceManager.GetString("ExportSettingsEditor_DropClientLogLabel", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Drop server log every.
        /// </summary>
        public static string ExportSettingsEditor_DropServerLogLabel {
            get {
                return ResourceManager.GetString("ExportSettingsEditor_DropServerLogLabel", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Export current image to snapshot if frame freezes on a client.
        /// </summary>
        public static string ExportSettingsEditor_ExportToSnaphotOnFreeze {
            get {
                return ResourceManager.GetString("ExportSettingsEditor_ExportToSnaphotOnFreeze", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Original.
        /// </summary>
        public static string ExportSettingsEditor_FrameRate_Original {
            get {
                return ResourceManager.GetString("ExportSettingsEditor_FrameRate_Original", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Get Font Data Failed: (.
        /// </summary>
        public static string ExportSettingsEditor_GetFontDataFailed {
            get {
                return ResourceManager.GetString("ExportSettingsEditor_GetFontDataFailed", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Recompress H.264 stream to MPEG-4.
        /// </summary>
        public static string ExportSettingsEditor_H264Recompression {
            get {
                return ResourceManager.GetString("ExportSettingsEditor_H264Recompression", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Maximum resolution: 4096 pixels along each side.
        /// </summary>
        public static string ExportSettingsEditor_ImageSizeWarning {
            get {
                return ResourceManager.GetString("ExportSettingsEditor_ImageSizeWarning", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Logging management.
        /// </summary>
        public static string ExportSettingsEditor_LoggingManagement {
            get {
                return ResourceManager.GetString("ExportSettingsEditor_LoggingManagement", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Client logs level::.
        /// </summary>
        public static string ExportSettingsEditor_LogLevelClientLabel {
            get {
                return ResourceManager.GetString("ExportSettingsEditor_LogLevelClientLabel", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Server logs level:.
        /// </summary>
        public static string ExportSettingsEditor_LogLevelServerLabel {
            get {
                return ResourceManager.GetString("ExportSettingsEditor_LogLevelServerLabel", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Recompress MJPEG stream to MPEG-4.
        /// </summary>
        public static string ExportSettingsEditor_MJPEGRecompression {
            get {
                return ResourceManager.GetString("ExportSettingsEditor_MJPEGRecompression", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Recompress MPEG-4 stream.
        /// </summary>
        public static string ExportSettingsEditor_MPEG4Recompression {
            get {
                return ResourceManager.GetString("ExportSettingsEditor_MPEG4Recompression", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Don&apos;t recompress.
        /// </summary>
        public static string ExportSettingsEditor_NoRecompression {
            get {
                return ResourceManager.GetString("ExportSettingsEditor_NoRecompression", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Password.
        /// </summary>
        public static string ExportSettingsEditor_Password {
            get {
                return ResourceManager.GetString("ExportSettingsEditor_Password", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to PDF Album.
        /// </summary>
        public static string ExportSettingsEditor_PDFAlbum {
            get {
                return ResourceManager.GetString("ExportSettingsEditor_PDFAlbum", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to PDF background image...
        /// </summary>
        public static string ExportSettingsEditor_PDFBackgroundImagePath {
            get {
                return ResourceManager.GetString("ExportSettingsEditor_PDFBackgroundImagePath", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to PDF background image file: {0}.
        /// </summary>
        public static string ExportSettingsEditor_PDFBackgroundPath {
            get {
                return ResourceManager.GetString("ExportSettingsEditor_PDFBackgroundPath", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Define bookmark text position.
        /// </summary>
        public static string ExportSettingsEditor_PDFCommentPosition {
            get {
                return ResourceManager.GetString("ExportSettingsEditor_PDFCommentPosition", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to PDF.
        /// </summary>
        public static string ExportSettingsEditor_PDFLabel {
            get {
                return ResourceManager.GetString("ExportSettingsEditor_PDFLabel", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to PDF layout.
        /// </summary>
        public static string ExportSettingsEditor_PDFLayout {
            get {
                return ResourceManager.GetString("ExportSettingsEditor_PDFLayout", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to PDF portrait.
        /// </summary>
        public static string ExportSettingsEditor_PDFPortrait {
            get {
                return ResourceManager.GetString("ExportSettingsEditor_PDFPortrait", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Define snapshot position.
        /// </summary>
        public static string ExportSettingsEditor_PDFSnapshotPosition {
            get {
                return ResourceManager.GetString("ExportSettingsEditor_PDFSnapshotPosition", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to PDF text color: {0}.
        /// </summary>
        public static string ExportSettingsEditor_PDFTextColor {
            get {
                return ResourceManager.GetString("ExportSettingsEditor_PDFTextColor", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to PDF text font: {0}.
        /// </summary>
        public static string ExportSettingsEditor_PDFTextFont {
            get {
                return ResourceManager.GetString("ExportSettingsEditor_PDFTextFont", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tahoma, Size=8.25.
        /// </summary>
        public static string ExportSettingsEditor_PDFTextFontDefault {
            get {
                return ResourceManager.GetString("ExportSettingsEditor_PDFTextFontDefault", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Define timestamp position.
        /// </summary>
        public static string ExportSettingsEditor_PDFTimestampPosition {
            get {
                return ResourceManager.GetString("ExportSettingsEditor_PDFTimestampPosition", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Quick export settings.
        /// </summary>
        public static string ExportSettingsEditor_QuickExportSettings {
            get {
                return ResourceManager.GetString("ExportSettingsEditor_QuickExportSettings", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Server:.
        /// </summary>
        public static string ExportSettingsEditor_ServerLabel {
            get {
                return ResourceManager.GetString("ExportSettingsEditor_ServerLabel", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Snapshot.
        /// </summary>
        public static string ExportSettingsEditor_Snapshot {
            get {
                return ResourceManager.GetString("ExportSettingsEditor_Snapshot", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Start.
        /// </summary>
        public static string ExportSettingsEditor_StartCollectClientStatistics {
            get {
                return ResourceManager.GetString("ExportSettingsEditor_StartCollectClientStatistics", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Statistics:.
        /// </summary>
        public static string ExportSettingsEditor_StatisticsLabel {
            get {
                return ResourceManager.GetString("ExportSettingsEditor_StatisticsLabel", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Stop.
        /// </summary>
        public static string ExportSettingsEditor_StopCollectClientStatistics {
            get {
                return ResourceManager.GetString("ExportSettingsEditor_StopCollectClientStatistics", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Client down logs level.
        /// </summary>
        public static string ExportSettingsEditor_ToolTip_DownClientLogsLevel {
            get {
                return ResourceManager.GetString("ExportSettingsEditor_ToolTip_DownClientLogsLevel", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Start or stop collecting the statistics from clients.
        /// </summary>
        public static string ExportSettingsEditor_ToolTip_StartStopClientStatisticsCollecting {
            get {
                return ResourceManager.GetString("ExportSettingsEditor_ToolTip_StartStopClientStatisticsCollecting", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Port of client to start collecting the statistics.
        /// </summary>
        public static string ExportSettingsEditor_ToolTip_StatisticPort {
            get {
                return ResourceManager.GetString("ExportSettingsEditor_ToolTip_StatisticPort", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Client up logs level.
        /// </summary>
        public static string ExportSettingsEditor_ToolTip_UpClientLogsLevel {
            get {
                return ResourceManager.GetString("ExportSettingsEditor_ToolTip_UpClientLogsLevel", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Client up logs level:.
        /// </summary>
        public static string ExportSettingsEditor_UpClientLogsLevel {
            get {
                return ResourceManager.GetString("ExportSettingsEditor_UpClientLogsLevel", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Server up logs level::.
        /// </summary>
        public static string ExportSettingsEditor_UpServerLogsLevel {
            get {
                return ResourceManager.GetString("ExportSettingsEditor_UpServerLogsLevel", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Video Export.
        /// </summary>
        public static string ExportSettingsEditor_VideoExportGroupBox {
            get {
                return ResourceManager.GetString("ExportSettingsEditor_VideoExportGroupBox", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bottom.
        /// </summary>
        public static string ExportSettingsEditor_WatermarkBorderBottom {
            get {
                return ResourceManager.GetString("ExportSettingsEditor_WatermarkBorderBottom", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Left.
        /// </summary>
        public static string ExportSettingsEditor_WatermarkBorderLeft {
            get {
                return ResourceManager.GetString("ExportSettingsEditor_WatermarkBorderLeft", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Right.
        /// </summary>
        public static string ExportSettingsEditor_WatermarkBorderRight {
            get {
                return ResourceManager.GetString("ExportSettingsEditor_WatermarkBorderRight", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Top.
        /// </summary>
        public static string ExportSettingsEditor_WatermarkBorderTop {
            get {
                return ResourceManager.GetString("ExportSettingsEditor_WatermarkBorderTop", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Opacity (%):.
        /// </summary>
        public static string ExportSettingsEditor_WatermarkOpacity {
            get {
                return ResourceManager.GetString("ExportSettingsEditor_WatermarkOpacity", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Watermark file:.
        /// </summary>
        public static string ExportSettingsEditor_WatermarkPath {
            get {
                return ResourceManager.GetString("ExportSettingsEditor_WatermarkPath", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Watermark settings.
        /// </summary>
        public static string ExportSettingsEditor_WatermarkSettings {
            get {
                return ResourceManager.GetString("ExportSettingsEditor_WatermarkSettings", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} dd-MMM-yyyy HH:mm:ss.
        /// </summary>
        public static string ExportSubtitleDateTimeFormat {
            get {
                return ResourceManager.GetString("ExportSubtitleDateTimeFormat", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to CombinedStreams export.
        /// </summary>
        public static string ExportToFileProcessor_ErrorMessage {
            get {
                return ResourceManager.GetString("ExportToFileProcessor_ErrorMessage", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Age.
        /// </summary>
        public static string FaceAdditionalData_Age {
            get {
                return ResourceManager.GetString("FaceAdditionalData_Age", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Comment.
        /// </summary>
        public static string FaceAdditionalData_Comment {
            get {
                return ResourceManager.GetString("FaceAdditionalData_Comment", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Depart.
        /// </summary>
        public static string FaceAdditionalData_Depart {
            get {
                return ResourceManager.GetString("FaceAdditionalData_Depart", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Descr..
        /// </summary>
        public static string FaceAdditionalData_Descr {
            get {
                return ResourceManager.GetString("FaceAdditionalData_Descr", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Full Name.
        /// </summary>
        public static string FaceAdditionalData_FullName {
            get {
                return ResourceManager.GetString("FaceAdditionalData_FullName", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Gender.
        /// </summary>
        public static string FaceAdditionalData_Gender {
            get {
                return ResourceManager.GetString("FaceAdditionalData_Gender", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SubComment.
        /// </summary>
        public static string FaceAdditionalData_SubComment {
            get {
                return ResourceManager.GetString("FaceAdditionalData_SubComment", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Title.
        /// </summary>
        public static string FaceAdditionalData_Title {
            get {
                return ResourceManager.GetString("FaceAdditionalData_Title", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to List Id: {0}
        ///Face Id: {1}
        ///Camera Name: {2}
        ///Snapshot area: x{3}y{4}.
        /// </summary>
        public static string FaceEvent_ToolTip_Text {
            get {
                return ResourceManager.GetString("FaceEvent_ToolTip_Text", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Lists:.
        /// </summary>
        public static string FaceLists_Text {
            get {
                return ResourceManager.GetString("FaceLists_Text", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Artificial face.
        /// </summary>
        public static string FaceLivelinessType_Fake {
            get {
                return ResourceManager.GetString("FaceLivelinessType_Fake", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Real face.
        /// </summary>
        public static string FaceLivelinessType_Real {
            get {
                return ResourceManager.GetString("FaceLivelinessType_Real", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Liveliness is unknown yet.
        /// </summary>
        public static string FaceLivelinessType_Unknown {
            get {
                return ResourceManager.GetString("FaceLivelinessType_Unknown", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Server restriction: processing of personal data  is not allowed on server. 
        ///To use face-searching, contact your system administration.
        /// </summary>
        public static string FaceSearch_NotificationMessageBiometricDataDisabled {
            get {
                return ResourceManager.GetString("FaceSearch_NotificationMessageBiometricDataDisabled", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Functions Permissions.
        /// </summary>
        public static string FeatureAccessPropertyDescriptor_CategoryFunctionsPermissions {
            get {
                return ResourceManager.GetString("FeatureAccessPropertyDescriptor_CategoryFunctionsPermissions", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Control Access.
        /// </summary>
        public static string FeatureAccessPropertyDescriptor_CategorySettingsPermissions {
            get {
                return ResourceManager.GetString("FeatureAccessPropertyDescriptor_CategorySettingsPermissions", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tab Access.
        /// </summary>
        public static string FeatureAccessPropertyDescriptor_CategoryTabPermissions {
            get {
                return ResourceManager.GetString("FeatureAccessPropertyDescriptor_CategoryTabPermissions", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to VideoWalls Settings Permissions.
        /// </summary>
        public static string FeatureAccessPropertyDescriptor_CategoryVideoWallsManaging {
            get {
                return ResourceManager.GetString("FeatureAccessPropertyDescriptor_CategoryVideoWallsManaging", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to When this option is disabled the setup will be in Live-preview mode when Edit button clicked. User will be able to control PTZ camera but not to edit presets.
        ///When this option is enabled the setup will be in full mode when Edit button clicked. User will be able to edit PTZ camera presets..
        /// </summary>
        public static string FeatureAccessPropertyDescriptor_DesciptionEditPtzPresetsAccess {
            get {
                return ResourceManager.GetString("FeatureAccessPropertyDescriptor_DesciptionEditPtzPresetsAccess", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to User can add unrestricted camera to layout in monitoring mode (no &quot;Add camera&quot; access control rights are assigned).
        /// </summary>
        public static string FeatureAccessPropertyDescriptor_DescriptionAddCameraToLayoutInMoitoringMode {
            get {
                return ResourceManager.GetString("FeatureAccessPropertyDescriptor_DescriptionAddCameraToLayoutInMoitoringMode", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enables user to delete resident records..
        /// </summary>
        public static string FeatureAccessPropertyDescriptor_DescriptionAllowDeleteRecords {
            get {
                return ResourceManager.GetString("FeatureAccessPropertyDescriptor_DescriptionAllowDeleteRecords", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enables an operator to see titles and descriptions that were created by other operators (including the administrator)..
        /// </summary>
        public static string FeatureAccessPropertyDescriptor_DescriptionAllowShowTitles {
            get {
                return ResourceManager.GetString("FeatureAccessPropertyDescriptor_DescriptionAllowShowTitles", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enables operators to create an export of recorded video without password protection. For each attempt of such an export, the security operation log will register a unique security event and include the administrator username..
        /// </summary>
        public static string FeatureAccessPropertyDescriptor_DescriptionAllowUnprotectedExport {
            get {
                return ResourceManager.GetString("FeatureAccessPropertyDescriptor_DescriptionAllowUnprotectedExport", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Setup of archives..
        /// </summary>
        public static string FeatureAccessPropertyDescriptor_DescriptionArchivesSetup {
            get {
                return ResourceManager.GetString("FeatureAccessPropertyDescriptor_DescriptionArchivesSetup", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to When this option is disabled a context menu for any camera in Live mode appears when user clicks center mouse button inside image of camera. For title panel and edit button images click is allowed.
        ///When this option is enabled a context menu for any camera appears when user clicks center mouse button above any camera..
        /// </summary>
        public static string FeatureAccessPropertyDescriptor_DescriptionBlockButtonMenuCamera {
            get {
                return ResourceManager.GetString("FeatureAccessPropertyDescriptor_DescriptionBlockButtonMenuCamera", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Setup of changing of layouts..
        /// </summary>
        public static string FeatureAccessPropertyDescriptor_DescriptionChangingLayoutsSetup {
            get {
                return ResourceManager.GetString("FeatureAccessPropertyDescriptor_DescriptionChangingLayoutsSetup", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Allows a role to see and use confidential bookmarks and add confidential bookmarks. Operator also can create bookmarks during export process..
        /// </summary>
        public static string FeatureAccessPropertyDescriptor_DescriptionConfidentialBookmarks {
            get {
                return ResourceManager.GetString("FeatureAccessPropertyDescriptor_DescriptionConfidentialBookmarks", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Setup of detectors..
        /// </summary>
        public static string FeatureAccessPropertyDescriptor_DescriptionDetectorsSetup {
            get {
                return ResourceManager.GetString("FeatureAccessPropertyDescriptor_DescriptionDetectorsSetup", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Setup of devices..
        /// </summary>
        public static string FeatureAccessPropertyDescriptor_DescriptionDevicesSetup {
            get {
                return ResourceManager.GetString("FeatureAccessPropertyDescriptor_DescriptionDevicesSetup", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This configuration allows you to turn on more than five domain manager operations..
        /// </summary>
        public static string FeatureAccessPropertyDescriptor_DescriptionDomainManagingOperations {
            get {
                return ResourceManager.GetString("FeatureAccessPropertyDescriptor_DescriptionDomainManagingOperations", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enables export of recorded video..
        /// </summary>
        public static string FeatureAccessPropertyDescriptor_DescriptionExport {
            get {
                return ResourceManager.GetString("FeatureAccessPropertyDescriptor_DescriptionExport", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to When this option is disabled the setup will be in Live-preview mode when Edit button clock user will be able to control PTZ camera but not to edit presets.
        ///When this option is enabled the setup will be in full mode when Edit button clock user will be able to control PTZ camera and edit presets.
        ///This condition will be checked only once while party login. Any role configuration changes will be applied after re-login..
        /// </summary>
        public static string FeatureAccessPropertyDescriptor_DescriptionGroupPanel {
            get {
                return ResourceManager.GetString("FeatureAccessPropertyDescriptor_DescriptionGroupPanel", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Supports flagging of the role as a guard user..
        /// </summary>
        public static string FeatureAccessPropertyDescriptor_DescriptionIsGuardRole {
            get {
                return ResourceManager.GetString("FeatureAccessPropertyDescriptor_DescriptionIsGuardRole", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Makes Layouts caption field visible in Live client..
        /// </summary>
        public static string FeatureAccessPropertyDescriptor_DescriptionLayoutsTab {
            get {
                return ResourceManager.GetString("FeatureAccessPropertyDescriptor_DescriptionLayoutsTab", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Restricts the use of any &quot;Maximize&quot; and &quot;Minimize&quot; functions for Smart Client windows. Also disables showing a dropdown menu on minimized tasks in taskbar..
        /// </summary>
        public static string FeatureAccessPropertyDescriptor_DescriptionMinimizeMaximizeAllowed {
            get {
                return ResourceManager.GetString("FeatureAccessPropertyDescriptor_DescriptionMinimizeMaximizeAllowed", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Setup of caption of created bookmark..
        /// </summary>
        public static string FeatureAccessPropertyDescriptor_DescriptionNameBookmark {
            get {
                return ResourceManager.GetString("FeatureAccessPropertyDescriptor_DescriptionNameBookmark", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Setup of user&apos;s name when authorization in Web UI..
        /// </summary>
        public static string FeatureAccessPropertyDescriptor_DescriptionNameWebUILogin {
            get {
                return ResourceManager.GetString("FeatureAccessPropertyDescriptor_DescriptionNameWebUILogin", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Makes &quot;Pending alerts&quot; control visible in Live client..
        /// </summary>
        public static string FeatureAccessPropertyDescriptor_DescriptionPendingAlertsTab {
            get {
                return ResourceManager.GetString("FeatureAccessPropertyDescriptor_DescriptionPendingAlertsTab", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Setup of programming..
        /// </summary>
        public static string FeatureAccessPropertyDescriptor_DescriptionProgrammingSetup {
            get {
                return ResourceManager.GetString("FeatureAccessPropertyDescriptor_DescriptionProgrammingSetup", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Makes &quot;Resolved alerts&quot; control visible in Live client..
        /// </summary>
        public static string FeatureAccessPropertyDescriptor_DescriptionResolvingAlertsTab {
            get {
                return ResourceManager.GetString("FeatureAccessPropertyDescriptor_DescriptionResolvingAlertsTab", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to When this option is disabled Search button will be disabled in Smart Client.
        ///When this option is enabled Search button will be active in Smart Client..
        /// </summary>
        public static string FeatureAccessPropertyDescriptor_DescriptionSearchAccess {
            get {
                return ResourceManager.GetString("FeatureAccessPropertyDescriptor_DescriptionSearchAccess", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Setup of settings..
        /// </summary>
        public static string FeatureAccessPropertyDescriptor_DescriptionSettingsSetup {
            get {
                return ResourceManager.GetString("FeatureAccessPropertyDescriptor_DescriptionSettingsSetup", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to User can see error messages in Live mode ( i.e., &quot;Video from this camera is not available...&quot;, &quot;Unable to connect camera...&quot;, etc.)..
        /// </summary>
        public static string FeatureAccessPropertyDescriptor_DescriptionShowErrorMessages {
            get {
                return ResourceManager.GetString("FeatureAccessPropertyDescriptor_DescriptionShowErrorMessages", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to When this option is disabled user will not see face rectangles in Live mode.
        ///When this option is enabled face rectangles will be visible ..
        /// </summary>
        public static string FeatureAccessPropertyDescriptor_DescriptionShowFacesInLive {
            get {
                return ResourceManager.GetString("FeatureAccessPropertyDescriptor_DescriptionShowFacesInLive", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to If this option is turned off, the user will not be able to see privacy mask in exported video file..
        /// </summary>
        public static string FeatureAccessPropertyDescriptor_DescriptionShowPrivacyVideoInArchive {
            get {
                return ResourceManager.GetString("FeatureAccessPropertyDescriptor_DescriptionShowPrivacyVideoInArchive", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Setup of special features..
        /// </summary>
        public static string FeatureAccessPropertyDescriptor_DescriptionSpecialFeaturesSetup {
            get {
                return ResourceManager.GetString("FeatureAccessPropertyDescriptor_DescriptionSpecialFeaturesSetup", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enables user to take a look at the system journal..
        /// </summary>
        public static string FeatureAccessPropertyDescriptor_DescriptionSystemJournal {
            get {
                return ResourceManager.GetString("FeatureAccessPropertyDescriptor_DescriptionSystemJournal", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Setup of user rights..
        /// </summary>
        public static string FeatureAccessPropertyDescriptor_DescriptionUserRightsSetup {
            get {
                return ResourceManager.GetString("FeatureAccessPropertyDescriptor_DescriptionUserRightsSetup", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Gives the role right to manage VideoWalls settings. VideoWalls settings could be separate cameras on monitors attached to computer.  ..
        /// </summary>
        public static string FeatureAccessPropertyDescriptor_DescriptionVideoWallsManaging {
            get {
                return ResourceManager.GetString("FeatureAccessPropertyDescriptor_DescriptionVideoWallsManaging", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add camera to layout in monitoring mode.
        /// </summary>
        public static string FeatureAccessPropertyDescriptor_DisplayNameAddCameraToLayoutInMoitoringMode {
            get {
                return ResourceManager.GetString("FeatureAccessPropertyDescriptor_DisplayNameAddCameraToLayoutInMoitoringMode", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Allow Delete Records.
        /// </summary>
        public static string FeatureAccessPropertyDescriptor_DisplayNameAllowDeleteRecords {
            get {
                return ResourceManager.GetString("FeatureAccessPropertyDescriptor_DisplayNameAllowDeleteRecords", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Allow Show Titles.
        /// </summary>
        public static string FeatureAccessPropertyDescriptor_DisplayNameAllowShowTitles {
            get {
                return ResourceManager.GetString("FeatureAccessPropertyDescriptor_DisplayNameAllowShowTitles", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Allow an operator to create export without password protection.
        /// </summary>
        public static string FeatureAccessPropertyDescriptor_DisplayNameAllowUnprotectedExport {
            get {
                return ResourceManager.GetString("FeatureAccessPropertyDescriptor_DisplayNameAllowUnprotectedExport", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Archives Setup.
        /// </summary>
        public static string FeatureAccessPropertyDescriptor_DisplayNameArchivesSetup {
            get {
                return ResourceManager.GetString("FeatureAccessPropertyDescriptor_DisplayNameArchivesSetup", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Block center button menu for camera.
        /// </summary>
        public static string FeatureAccessPropertyDescriptor_DisplayNameBlockButtonMenuCamera {
            get {
                return ResourceManager.GetString("FeatureAccessPropertyDescriptor_DisplayNameBlockButtonMenuCamera", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to bookmark.
        /// </summary>
        public static string FeatureAccessPropertyDescriptor_DisplayNameBookmark {
            get {
                return ResourceManager.GetString("FeatureAccessPropertyDescriptor_DisplayNameBookmark", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Changing Layouts Setup.
        /// </summary>
        public static string FeatureAccessPropertyDescriptor_DisplayNameChangingLayoutsSetup {
            get {
                return ResourceManager.GetString("FeatureAccessPropertyDescriptor_DisplayNameChangingLayoutsSetup", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Confidential Bookmarks.
        /// </summary>
        public static string FeatureAccessPropertyDescriptor_DisplayNameConfidentialBookmarks {
            get {
                return ResourceManager.GetString("FeatureAccessPropertyDescriptor_DisplayNameConfidentialBookmarks", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Detectors Setup.
        /// </summary>
        public static string FeatureAccessPropertyDescriptor_DisplayNameDetectorsSetup {
            get {
                return ResourceManager.GetString("FeatureAccessPropertyDescriptor_DisplayNameDetectorsSetup", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Devices Setup.
        /// </summary>
        public static string FeatureAccessPropertyDescriptor_DisplayNameDevicesSetup {
            get {
                return ResourceManager.GetString("FeatureAccessPropertyDescriptor_DisplayNameDevicesSetup", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Domain Managing Operations.
        /// </summary>
        public static string FeatureAccessPropertyDescriptor_DisplayNameDomainManagingOperations {
            get {
                return ResourceManager.GetString("FeatureAccessPropertyDescriptor_DisplayNameDomainManagingOperations", _resourceCulture);
            }
        }
    }
}
