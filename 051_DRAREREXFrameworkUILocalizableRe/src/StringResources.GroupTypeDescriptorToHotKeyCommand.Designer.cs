namespace DRAREREX.Framework.UI.LocalizableResources {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    // Этот класс был автоматически создан при помощи StronglyTypedResourceBuilderEx.
    // Класс создан средством, например, ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл.  ResX, а затем перезапустите ResGen
    // с параметром /str или перестройте свой проект VS.
    public partial class StringResources {
        
        /// <summary>
        ///   Looks up a localized string similar to Identity.
        /// </summary>
        public static string GroupTypeDescriptor_GroupPropertyIdentity {
            get {
                return ResourceManager.GetString("GroupTypeDescriptor_GroupPropertyIdentity", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Group name.
        /// </summary>
        public static string GroupTypeDescriptor_GroupPropertyName {
            get {
                return ResourceManager.GetString("GroupTypeDescriptor_GroupPropertyName", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hide video.
        /// </summary>
        public static string HideVideo {
            get {
                return ResourceManager.GetString("HideVideo", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Export archive.
        /// </summary>
        public static string HorizontalTimelinePanel_ExportButton_ToolTipTitle {
            get {
                return ResourceManager.GetString("HorizontalTimelinePanel_ExportButton_ToolTipTitle", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Export.
        /// </summary>
        public static string HorizontalTimelinePanel_ExportButton_ToolTipTitle_Live {
            get {
                return ResourceManager.GetString("HorizontalTimelinePanel_ExportButton_ToolTipTitle_Live", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Increase playback speed. (Shift + &gt;).
        /// </summary>
        public static string HorizontalTimelinePanel_IncreaseSpeedButton_ToolTip {
            get {
                return ResourceManager.GetString("HorizontalTimelinePanel_IncreaseSpeedButton_ToolTip", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to More actions.
        /// </summary>
        public static string HorizontalTimelinePanel_MoreAction_ToolTipTitle {
            get {
                return ResourceManager.GetString("HorizontalTimelinePanel_MoreAction_ToolTipTitle", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pause playing. [Spacebar].
        /// </summary>
        public static string HorizontalTimelinePanel_PausePlayingButton_ToolTip {
            get {
                return ResourceManager.GetString("HorizontalTimelinePanel_PausePlayingButton_ToolTip", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Play video. [Spacebar].
        /// </summary>
        public static string HorizontalTimelinePanel_PlayingButton_ToolTip {
            get {
                return ResourceManager.GetString("HorizontalTimelinePanel_PlayingButton_ToolTip", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reduce playback speed. (Shift + &lt;).
        /// </summary>
        public static string HorizontalTimelinePanel_ReduceSpeedButton_ToolTip {
            get {
                return ResourceManager.GetString("HorizontalTimelinePanel_ReduceSpeedButton_ToolTip", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reverse playback. [&lt;].
        /// </summary>
        public static string HorizontalTimelinePanel_RollbackButton_ToolTip {
            get {
                return ResourceManager.GetString("HorizontalTimelinePanel_RollbackButton_ToolTip", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Camera.
        /// </summary>
        public static string HostableTypeDescriptor_AlternativeCameraView_Camera {
            get {
                return ResourceManager.GetString("HostableTypeDescriptor_AlternativeCameraView_Camera", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Camera to show.
        /// </summary>
        public static string HostableTypeDescriptor_AlternativeCameraView_CameraDescriptor {
            get {
                return ResourceManager.GetString("HostableTypeDescriptor_AlternativeCameraView_CameraDescriptor", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Alternative view.
        /// </summary>
        public static string HostableTypeDescriptor_AlternativeCameraView_CategoryAttribute_Name {
            get {
                return ResourceManager.GetString("HostableTypeDescriptor_AlternativeCameraView_CategoryAttribute_Name", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not selected.
        /// </summary>
        public static string HostableTypeDescriptor_AlternativeCameraView_NotSelected {
            get {
                return ResourceManager.GetString("HostableTypeDescriptor_AlternativeCameraView_NotSelected", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enable PTZ.
        /// </summary>
        public static string HostableTypeDescriptor_Panomorph_Activate {
            get {
                return ResourceManager.GetString("HostableTypeDescriptor_Panomorph_Activate", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enables PTZ mode. In this mode, to PTZ camera, PTZ Device Ptz is used instead of Camera Ptz.
        /// </summary>
        public static string HostableTypeDescriptor_Panomorph_ActivateDescription {
            get {
                return ResourceManager.GetString("HostableTypeDescriptor_Panomorph_ActivateDescription", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select lens type.
        /// </summary>
        public static string HostableTypeDescriptor_Panomorph_CameraLens {
            get {
                return ResourceManager.GetString("HostableTypeDescriptor_Panomorph_CameraLens", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select way of mounting camera.
        /// </summary>
        public static string HostableTypeDescriptor_Panomorph_CameraPosition {
            get {
                return ResourceManager.GetString("HostableTypeDescriptor_Panomorph_CameraPosition", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Stretch image to frame size.
        /// </summary>
        public static string HostableTypeDescriptor_Panomorph_FitToFrame {
            get {
                return ResourceManager.GetString("HostableTypeDescriptor_Panomorph_FitToFrame", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select view type.
        /// </summary>
        public static string HostableTypeDescriptor_Panomorph_ViewType {
            get {
                return ResourceManager.GetString("HostableTypeDescriptor_Panomorph_ViewType", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enable it if you have problem with video delay in client or with applications which are processing video streams.
        /// </summary>
        public static string HostableTypeDescriptor_VideoBuffer_Enable_Description {
            get {
                return ResourceManager.GetString("HostableTypeDescriptor_VideoBuffer_Enable_Description", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Specify the memory size for video buffer in megabytes.
        /// </summary>
        public static string HostableTypeDescriptor_VideoBuffer_Size_Description {
            get {
                return ResourceManager.GetString("HostableTypeDescriptor_VideoBuffer_Size_Description", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Web Server.
        /// </summary>
        public static string HostControl_WebServer {
            get {
                return ResourceManager.GetString("HostControl_WebServer", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Item{0} image system is available on the server.
        /// </summary>
        public static string HostController_VmdaAvailable {
            get {
                return ResourceManager.GetString("HostController_VmdaAvailable", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Item{0} image system is not available on the server.
        /// </summary>
        public static string HostController_VmdaNoAvailable {
            get {
                return ResourceManager.GetString("HostController_VmdaNoAvailable", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Basic camera properties:.
        /// </summary>
        public static string HostInfoControl_BasicCamerasProperties {
            get {
                return ResourceManager.GetString("HostInfoControl_BasicCamerasProperties", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Video cameras:.
        /// </summary>
        public static string HostInfoControl_CountVideoChannels {
            get {
                return ResourceManager.GetString("HostInfoControl_CountVideoChannels", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Host status:.
        /// </summary>
        public static string HostInfoControl_HostStatus {
            get {
                return ResourceManager.GetString("HostInfoControl_HostStatus", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to License status:.
        /// </summary>
        public static string HostInfoControl_LicenseStatus {
            get {
                return ResourceManager.GetString("HostInfoControl_LicenseStatus", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Search:.
        /// </summary>
        public static string HostInfoControl_Search {
            get {
                return ResourceManager.GetString("HostInfoControl_Search", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Alien.
        /// </summary>
        public static string HostInfoControl_ServerAlien {
            get {
                return ResourceManager.GetString("HostInfoControl_ServerAlien", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Blocked.
        /// </summary>
        public static string HostInfoControl_ServerForbidden {
            get {
                return ResourceManager.GetString("HostInfoControl_ServerForbidden", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Host name:.
        /// </summary>
        public static string HostInfoControl_ServerName {
            get {
                return ResourceManager.GetString("HostInfoControl_ServerName", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Started.
        /// </summary>
        public static string HostInfoControl_ServerStarted {
            get {
                return ResourceManager.GetString("HostInfoControl_ServerStarted", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Stopped.
        /// </summary>
        public static string HostInfoControl_ServerStopped {
            get {
                return ResourceManager.GetString("HostInfoControl_ServerStopped", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Host version:.
        /// </summary>
        public static string HostInfoControl_ServerVersion {
            get {
                return ResourceManager.GetString("HostInfoControl_ServerVersion", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Host workstation is not connected to the domain.
        /// </summary>
        public static string HostNotInDomain_Description {
            get {
                return ResourceManager.GetString("HostNotInDomain_Description", _resourceCulture);
            }
        }
        
        public static string HostNotInDomain_Message {
            get {
                return ResourceManager.GetString("HostNotInDomain_Message", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Host name.
        /// </summary>
        public static string HostStatusInfoPresenter_HostName {
            get {
                return ResourceManager.GetString("HostStatusInfoPresenter_HostName", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to CPU.
        /// </summary>
        public static string HostStatusPanel_CPU {
            get {
                return ResourceManager.GetString("HostStatusPanel_CPU", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to HDD.
        /// </summary>
        public static string HostStatusPanel_HDD {
            get {
                return ResourceManager.GetString("HostStatusPanel_HDD", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to HDD fill.
        /// </summary>
        public static string HostStatusPanel_HDDStatus_Ok {
            get {
                return ResourceManager.GetString("HostStatusPanel_HDDStatus_Ok", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Warning! HDD is full!.
        /// </summary>
        public static string HostStatusPanel_HDDStatus_Warning {
            get {
                return ResourceManager.GetString("HostStatusPanel_HDDStatus_Warning", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to NET.
        /// </summary>
        public static string HostStatusPanel_Net {
            get {
                return ResourceManager.GetString("HostStatusPanel_Net", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Power.
        /// </summary>
        public static string HostStatusPanel_Power {
            get {
                return ResourceManager.GetString("HostStatusPanel_Power", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Host version.
        /// </summary>
        public static string HostTypeDescriptor_ClientVersion {
            get {
                return ResourceManager.GetString("HostTypeDescriptor_ClientVersion", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Software copyright.
        /// </summary>
        public static string HostTypeDescriptor_Copyright {
            get {
                return ResourceManager.GetString("HostTypeDescriptor_Copyright", _resourceCulture);
            }
        }
        
        public static string HostTypeDescriptor_CopyrightValue {
            get {
                return ResourceManager.GetString("HostTypeDescriptor_CopyrightValue", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create email.
        /// </summary>
        public static string HostTypeDescriptor_CreateEmail {
            get {
                return ResourceManager.GetString("HostTypeDescriptor_CreateEmail", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create export agent.
        /// </summary>
        public static string HostTypeDescriptor_CreateExportAgent {
            get {
                return ResourceManager.GetString("HostTypeDescriptor_CreateExportAgent", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Initiate creation of a new object global tracker.
        /// </summary>
        public static string HostTypeDescriptor_CreateGlobalTracker_ToolTip {
            get {
                return ResourceManager.GetString("HostTypeDescriptor_CreateGlobalTracker_ToolTip", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create IP-device object.
        /// </summary>
        public static string HostTypeDescriptor_CreateIpDevice {
            get {
                return ResourceManager.GetString("HostTypeDescriptor_CreateIpDevice", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create Realtime Recognizer External object.
        /// </summary>
        public static string HostTypeDescriptor_CreateRealtimeRecognizerExternal {
            get {
                return ResourceManager.GetString("HostTypeDescriptor_CreateRealtimeRecognizerExternal", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create voice object.
        /// </summary>
        public static string HostTypeDescriptor_CreateVoice {
            get {
                return ResourceManager.GetString("HostTypeDescriptor_CreateVoice", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Domain.
        /// </summary>
        public static string HostTypeDescriptor_DomainPropertyName {
            get {
                return ResourceManager.GetString("HostTypeDescriptor_DomainPropertyName", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exclude from common schedule.
        /// </summary>
        public static string HostTypeDescriptor_ExcludeServer {
            get {
                return ResourceManager.GetString("HostTypeDescriptor_ExcludeServer", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Backup video archive size.
        /// </summary>
        public static string HostTypeDescriptor_ExistingArchiveSize_Description {
            get {
                return ResourceManager.GetString("HostTypeDescriptor_ExistingArchiveSize_Description", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to General.
        /// </summary>
        public static string HostTypeDescriptor_GeneralPropertyGroup {
            get {
                return ResourceManager.GetString("HostTypeDescriptor_GeneralPropertyGroup", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Status.
        /// </summary>
        public static string HostTypeDescriptor_LicenceMode {
            get {
                return ResourceManager.GetString("HostTypeDescriptor_LicenceMode", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Key number.
        /// </summary>
        public static string HostTypeDescriptor_LicenceSerialNumber {
            get {
                return ResourceManager.GetString("HostTypeDescriptor_LicenceSerialNumber", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to License is temporary. Time left: {0} hours {1} until activation..
        /// </summary>
        public static string HostTypeDescriptor_LicenseModeDemoActive {
            get {
                return ResourceManager.GetString("HostTypeDescriptor_LicenseModeDemoActive", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Expired.
        /// </summary>
        public static string HostTypeDescriptor_LicenseModeDemoExpired {
            get {
                return ResourceManager.GetString("HostTypeDescriptor_LicenseModeDemoExpired", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Is not activated.
        /// </summary>
        public static string HostTypeDescriptor_LicenseModeDemoInactive {
            get {
                return ResourceManager.GetString("HostTypeDescriptor_LicenseModeDemoInactive", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Expired.
        /// </summary>
        public static string HostTypeDescriptor_LicenseModeExpired {
            get {
                return ResourceManager.GetString("HostTypeDescriptor_LicenseModeExpired", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Key is invalid.
        /// </summary>
        public static string HostTypeDescriptor_LicenseModeInvalidKey {
            get {
                return ResourceManager.GetString("HostTypeDescriptor_LicenseModeInvalidKey", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Key do not match.
        /// </summary>
        public static string HostTypeDescriptor_LicenseModeMismatchingKey {
            get {
                return ResourceManager.GetString("HostTypeDescriptor_LicenseModeMismatchingKey", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to License is not installed.
        /// </summary>
        public static string HostTypeDescriptor_LicenseModeNoKey {
            get {
                return ResourceManager.GetString("HostTypeDescriptor_LicenseModeNoKey", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Valid.
        /// </summary>
        public static string HostTypeDescriptor_LicenseModeOk {
            get {
                return ResourceManager.GetString("HostTypeDescriptor_LicenseModeOk", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unknown status.
        /// </summary>
        public static string HostTypeDescriptor_LicenseModeUnknown {
            get {
                return ResourceManager.GetString("HostTypeDescriptor_LicenseModeUnknown", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Type.
        /// </summary>
        public static string HostTypeDescriptor_LicenseProductType {
            get {
                return ResourceManager.GetString("HostTypeDescriptor_LicenseProductType", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unknown.
        /// </summary>
        public static string HostTypeDescriptor_LicenseUnavailable {
            get {
                return ResourceManager.GetString("HostTypeDescriptor_LicenseUnavailable", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Run video archive backup.
        /// </summary>
        public static string HostTypeDescriptor_RunBackup {
            get {
                return ResourceManager.GetString("HostTypeDescriptor_RunBackup", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Open site link in browser.
        /// </summary>
        public static string HostTypeDescriptor_SiteLink {
            get {
                return ResourceManager.GetString("HostTypeDescriptor_SiteLink", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Activate.
        /// </summary>
        public static string HostTypeDescriptor_WebServer_Activate {
            get {
                return ResourceManager.GetString("HostTypeDescriptor_WebServer_Activate", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Web server.
        /// </summary>
        public static string HostTypeDescriptor_WebServer_CategoryAttribute_Name {
            get {
                return ResourceManager.GetString("HostTypeDescriptor_WebServer_CategoryAttribute_Name", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Activate web server.
        /// </summary>
        public static string HostTypeDescriptor_WebServer_Description_Activate {
            get {
                return ResourceManager.GetString("HostTypeDescriptor_WebServer_Description_Activate", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Port:.
        /// </summary>
        public static string HostTypeDescriptor_WebServer_Description_Port {
            get {
                return ResourceManager.GetString("HostTypeDescriptor_WebServer_Description_Port", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to URL prefix:.
        /// </summary>
        public static string HostTypeDescriptor_WebServer_Description_Prefix {
            get {
                return ResourceManager.GetString("HostTypeDescriptor_WebServer_Description_Prefix", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to RTSP over HTTP port:.
        /// </summary>
        public static string HostTypeDescriptor_WebServer_Description_RtspOverHttpPort {
            get {
                return ResourceManager.GetString("HostTypeDescriptor_WebServer_Description_RtspOverHttpPort", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to RTSP port:.
        /// </summary>
        public static string HostTypeDescriptor_WebServer_Description_RtspPort {
            get {
                return ResourceManager.GetString("HostTypeDescriptor_WebServer_Description_RtspPort", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Start.
        /// </summary>
        public static string HostTypeDescriptor_WebServer_Description_Started {
            get {
                return ResourceManager.GetString("HostTypeDescriptor_WebServer_Description_Started", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Port.
        /// </summary>
        public static string HostTypeDescriptor_WebServer_Port {
            get {
                return ResourceManager.GetString("HostTypeDescriptor_WebServer_Port", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to URL prefix.
        /// </summary>
        public static string HostTypeDescriptor_WebServer_Prefix {
            get {
                return ResourceManager.GetString("HostTypeDescriptor_WebServer_Prefix", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to RTSP over HTTP port.
        /// </summary>
        public static string HostTypeDescriptor_WebServer_RtspOverHttpPort {
            get {
                return ResourceManager.GetString("HostTypeDescriptor_WebServer_RtspOverHttpPort", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to RTSP port.
        /// </summary>
        public static string HostTypeDescriptor_WebServer_RtspPort {
            get {
                return ResourceManager.GetString("HostTypeDescriptor_WebServer_RtspPort", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Started.
        /// </summary>
        public static string HostTypeDescriptor_WebServer_Started {
            get {
                return ResourceManager.GetString("HostTypeDescriptor_WebServer_Started", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cameras.
        /// </summary>
        public static string HotKeyCommand_ActivateCamerasPanel {
            get {
                return ResourceManager.GetString("HotKeyCommand_ActivateCamerasPanel", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Make Cameras panel active. The cameras panel is a panel to view list of all available cameras (sorted by server groups). For convenience, you can add spots with frequently used cameras to this panel..
        /// </summary>
        public static string HotKeyCommand_ActivateCamerasPanel_Description {
            get {
                return ResourceManager.GetString("HotKeyCommand_ActivateCamerasPanel_Description", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Configuration.
        /// </summary>
        public static string HotKeyCommand_ActivateConfigurationPanel {
            get {
                return ResourceManager.GetString("HotKeyCommand_ActivateConfigurationPanel", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Make Configuration panel active. In the Configuration panel you can configure general and advanced program settings..
        /// </summary>
        public static string HotKeyCommand_ActivateConfigurationPanel_Description {
            get {
                return ResourceManager.GetString("HotKeyCommand_ActivateConfigurationPanel_Description", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Layouts.
        /// </summary>
        public static string HotKeyCommand_ActivateLayoutPanel {
            get {
                return ResourceManager.GetString("HotKeyCommand_ActivateLayoutPanel", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Make Layouts panel active. On the Layouts panel you can view and edit existing cameras layouts, which are used to display cameras from different servers at the same time..
        /// </summary>
        public static string HotKeyCommand_ActivateLayoutPanel_Description {
            get {
                return ResourceManager.GetString("HotKeyCommand_ActivateLayoutPanel_Description", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Video wall.
        /// </summary>
        public static string HotKeyCommand_ActivateVideoWallPanel {
            get {
                return ResourceManager.GetString("HotKeyCommand_ActivateVideoWallPanel", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Make Video wall panel active. Video wall panel is a panel to view cameras with reduced frame rate on several monitors at the same time..
        /// </summary>
        public static string HotKeyCommand_ActivateVideoWallPanel_Description {
            get {
                return ResourceManager.GetString("HotKeyCommand_ActivateVideoWallPanel_Description", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Slow down.
        /// </summary>
        public static string HotKeyCommand_AlertResolutionDecreaseSpeed {
            get {
                return ResourceManager.GetString("HotKeyCommand_AlertResolutionDecreaseSpeed", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Accelerate.
        /// </summary>
        public static string HotKeyCommand_AlertResolutionIncreaseSpeed {
            get {
                return ResourceManager.GetString("HotKeyCommand_AlertResolutionIncreaseSpeed", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Next frame.
        /// </summary>
        public static string HotKeyCommand_AlertResolutionMoveNextFrame {
            get {
                return ResourceManager.GetString("HotKeyCommand_AlertResolutionMoveNextFrame", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Previous frame.
        /// </summary>
        public static string HotKeyCommand_AlertResolutionMovePrevFrame {
            get {
                return ResourceManager.GetString("HotKeyCommand_AlertResolutionMovePrevFrame", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enable video channel recording.
        /// </summary>
        public static string HotKeyCommand_ArmVideoChannel {
            get {
                return ResourceManager.GetString("HotKeyCommand_ArmVideoChannel", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Run auto-focus.
        /// </summary>
        public static string HotKeyCommand_AutoFocus {
            get {
                return ResourceManager.GetString("HotKeyCommand_AutoFocus", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Run auto-iris.
        /// </summary>
        public static string HotKeyCommand_AutoIris {
            get {
                return ResourceManager.GetString("HotKeyCommand_AutoIris", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cancel.
        /// </summary>
        public static string HotKeyCommand_CancelGlobal {
            get {
                return ResourceManager.GetString("HotKeyCommand_CancelGlobal", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Change playback camera.
        /// </summary>
        public static string HotKeyCommand_ChangePlayback {
            get {
                return ResourceManager.GetString("HotKeyCommand_ChangePlayback", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Change playback of time compressor.
        /// </summary>
        public static string HotKeyCommand_ChangeTimeCompressorPlayback {
            get {
                return ResourceManager.GetString("HotKeyCommand_ChangeTimeCompressorPlayback", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Decrease month (PgDown).
        /// </summary>
        public static string HotKeyCommand_DecreaseCalendarMonth {
            get {
                return ResourceManager.GetString("HotKeyCommand_DecreaseCalendarMonth", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Decrease time (&lt;).
        /// </summary>
        public static string HotKeyCommand_DecreaseCalendarTime {
            get {
                return ResourceManager.GetString("HotKeyCommand_DecreaseCalendarTime", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Decrease grid cells.
        /// </summary>
        public static string HotKeyCommand_DecreaseLayoutCell {
            get {
                return ResourceManager.GetString("HotKeyCommand_DecreaseLayoutCell", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Decrease number of objects.
        /// </summary>
        public static string HotKeyCommand_DecreaseTimeCompressorObjectsNumber {
            get {
                return ResourceManager.GetString("HotKeyCommand_DecreaseTimeCompressorObjectsNumber", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Decrease playback speed.
        /// </summary>
        public static string HotKeyCommand_DecreaseVideoPlaybackSpeed {
            get {
                return ResourceManager.GetString("HotKeyCommand_DecreaseVideoPlaybackSpeed", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete.
        /// </summary>
        public static string HotKeyCommand_DeleteGlobal {
            get {
                return ResourceManager.GetString("HotKeyCommand_DeleteGlobal", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete.
        /// </summary>
        public static string HotKeyCommand_DeleteMonitorLayout {
            get {
                return ResourceManager.GetString("HotKeyCommand_DeleteMonitorLayout", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Zero.
        /// </summary>
        public static string HotKeyCommand_Digit0 {
            get {
                return ResourceManager.GetString("HotKeyCommand_Digit0", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to One.
        /// </summary>
        public static string HotKeyCommand_Digit1 {
            get {
                return ResourceManager.GetString("HotKeyCommand_Digit1", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Nine.
        /// </summary>
        public static string HotKeyCommand_Digit9 {
            get {
                return ResourceManager.GetString("HotKeyCommand_Digit9", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Disable video channel recording.
        /// </summary>
        public static string HotKeyCommand_DisarmVideoChannel {
            get {
                return ResourceManager.GetString("HotKeyCommand_DisarmVideoChannel", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Turn focus far.
        /// </summary>
        public static string HotKeyCommand_DiscreteFocusFar {
            get {
                return ResourceManager.GetString("HotKeyCommand_DiscreteFocusFar", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Turn focus near.
        /// </summary>
        public static string HotKeyCommand_DiscreteFocusNear {
            get {
                return ResourceManager.GetString("HotKeyCommand_DiscreteFocusNear", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Turn iris off a step.
        /// </summary>
        public static string HotKeyCommand_DiscreteIrisClose {
            get {
                return ResourceManager.GetString("HotKeyCommand_DiscreteIrisClose", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Turn iris on a step.
        /// </summary>
        public static string HotKeyCommand_DiscreteIrisOpen {
            get {
                return ResourceManager.GetString("HotKeyCommand_DiscreteIrisOpen", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Turn pan/tilt left.
        /// </summary>
        public static string HotKeyCommand_DiscreteMoveXAxisLeft {
            get {
                return ResourceManager.GetString("HotKeyCommand_DiscreteMoveXAxisLeft", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Turn pan/tilt right.
        /// </summary>
        public static string HotKeyCommand_DiscreteMoveXAxisRight {
            get {
                return ResourceManager.GetString("HotKeyCommand_DiscreteMoveXAxisRight", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Turn pan/tilt down.
        /// </summary>
        public static string HotKeyCommand_DiscreteMoveYAxisDown {
            get {
                return ResourceManager.GetString("HotKeyCommand_DiscreteMoveYAxisDown", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Turn pan/tilt up.
        /// </summary>
        public static string HotKeyCommand_DiscreteMoveYAxisUp {
            get {
                return ResourceManager.GetString("HotKeyCommand_DiscreteMoveYAxisUp", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Zoom in.
        /// </summary>
        public static string HotKeyCommand_DiscreteZoomIn {
            get {
                return ResourceManager.GetString("HotKeyCommand_DiscreteZoomIn", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Zoom out.
        /// </summary>
        public static string HotKeyCommand_DiscreteZoomOut {
            get {
                return ResourceManager.GetString("HotKeyCommand_DiscreteZoomOut", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Increase month (PgUp).
        /// </summary>
        public static string HotKeyCommand_IncreaseCalendarMonth {
            get {
                return ResourceManager.GetString("HotKeyCommand_IncreaseCalendarMonth", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Increase time (&gt;).
        /// </summary>
        public static string HotKeyCommand_IncreaseCalendarTime {
            get {
                return ResourceManager.GetString("HotKeyCommand_IncreaseCalendarTime", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Increase grid cells.
        /// </summary>
        public static string HotKeyCommand_IncreaseLayoutCell {
            get {
                return ResourceManager.GetString("HotKeyCommand_IncreaseLayoutCell", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Increase number of objects.
        /// </summary>
        public static string HotKeyCommand_IncreaseTimeCompressorObjectsNumber {
            get {
                return ResourceManager.GetString("HotKeyCommand_IncreaseTimeCompressorObjectsNumber", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Increase playback speed.
        /// </summary>
        public static string HotKeyCommand_IncreaseVideoPlaybackSpeed {
            get {
                return ResourceManager.GetString("HotKeyCommand_IncreaseVideoPlaybackSpeed", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Instant export.
        /// </summary>
        public static string HotKeyCommand_InstantVideoExport {
            get {
                return ResourceManager.GetString("HotKeyCommand_InstantVideoExport", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Lock app.
        /// </summary>
        public static string HotKeyCommand_LockApp {
            get {
                return ResourceManager.GetString("HotKeyCommand_LockApp", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Activate app lock screen..
        /// </summary>
        public static string HotKeyCommand_LockApp_Description {
            get {
                return ResourceManager.GetString("HotKeyCommand_LockApp_Description", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Next layout.
        /// </summary>
        public static string HotKeyCommand_MoveNextLayoutCommand {
            get {
                return ResourceManager.GetString("HotKeyCommand_MoveNextLayoutCommand", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Previous layout.
        /// </summary>
        public static string HotKeyCommand_MovePrevLayoutCommand {
            get {
                return ResourceManager.GetString("HotKeyCommand_MovePrevLayoutCommand", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mode objects queue to top.
        /// </summary>
        public static string HotKeyCommand_MoveTimeCompressorObjectsHome {
            get {
                return ResourceManager.GetString("HotKeyCommand_MoveTimeCompressorObjectsHome", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Move cam selection down.
        /// </summary>
        public static string HotKeyCommand_NavigateCamDown {
            get {
                return ResourceManager.GetString("HotKeyCommand_NavigateCamDown", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Move cam selection left.
        /// </summary>
        public static string HotKeyCommand_NavigateCamLeft {
            get {
                return ResourceManager.GetString("HotKeyCommand_NavigateCamLeft", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Move cam selection right.
        /// </summary>
        public static string HotKeyCommand_NavigateCamRight {
            get {
                return ResourceManager.GetString("HotKeyCommand_NavigateCamRight", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Move cam selection up.
        /// </summary>
        public static string HotKeyCommand_NavigateCamUp {
            get {
                return ResourceManager.GetString("HotKeyCommand_NavigateCamUp", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Move down.
        /// </summary>
        public static string HotKeyCommand_NavigateDown {
            get {
                return ResourceManager.GetString("HotKeyCommand_NavigateDown", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Move left.
        /// </summary>
        public static string HotKeyCommand_NavigateLeft {
            get {
                return ResourceManager.GetString("HotKeyCommand_NavigateLeft", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Move right.
        /// </summary>
        public static string HotKeyCommand_NavigateRight {
            get {
                return ResourceManager.GetString("HotKeyCommand_NavigateRight", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Move up.
        /// </summary>
        public static string HotKeyCommand_NavigateUp {
            get {
                return ResourceManager.GetString("HotKeyCommand_NavigateUp", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Alarm.
        /// </summary>
        public static string HotKeyCommand_OpenAlertPanel {
            get {
                return ResourceManager.GetString("HotKeyCommand_OpenAlertPanel", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Make Alarm panel active to view all events for which you had selected Show in Alarm panel as a response action..
        /// </summary>
        public static string HotKeyCommand_OpenAlertPanel_Description {
            get {
                return ResourceManager.GetString("HotKeyCommand_OpenAlertPanel_Description", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Archive search.
        /// </summary>
        public static string HotKeyCommand_OpenArchiveSearch {
            get {
                return ResourceManager.GetString("HotKeyCommand_OpenArchiveSearch", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Open bookmark panel.
        /// </summary>
        public static string HotKeyCommand_OpenBookmarkPanel {
            get {
                return ResourceManager.GetString("HotKeyCommand_OpenBookmarkPanel", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Browser.
        /// </summary>
        public static string HotKeyCommand_OpenBrowserPanel {
            get {
                return ResourceManager.GetString("HotKeyCommand_OpenBrowserPanel", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Make Browser panel active. Using Browser panel you can open any web page inside the client application..
        /// </summary>
        public static string HotKeyCommand_OpenBrowserPanel_Description {
            get {
                return ResourceManager.GetString("HotKeyCommand_OpenBrowserPanel_Description", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Open cam menu.
        /// </summary>
        public static string HotKeyCommand_OpenCamMenu {
            get {
                return ResourceManager.GetString("HotKeyCommand_OpenCamMenu", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Open cam context menu..
        /// </summary>
        public static string HotKeyCommand_OpenCamMenu_Description {
            get {
                return ResourceManager.GetString("HotKeyCommand_OpenCamMenu_Description", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Events.
        /// </summary>
        public static string HotKeyCommand_OpenEventPanel {
            get {
                return ResourceManager.GetString("HotKeyCommand_OpenEventPanel", _resourceCulture);
            }
        }
        
        public static string HotKeyCommand_OpenEventPanel_Description {
            get {
                return ResourceManager.GetString("HotKeyCommand_OpenEventPanel_Description", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Open layouts menu.
        /// </summary>
        public static string HotKeyCommand_OpenLayoutMenu {
            get {
                return ResourceManager.GetString("HotKeyCommand_OpenLayoutMenu", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Start cam patrol.
        /// </summary>
        public static string HotKeyCommand_PatrolActivate {
            get {
                return ResourceManager.GetString("HotKeyCommand_PatrolActivate", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Move to preset.
        /// </summary>
        public static string HotKeyCommand_RecallPreset {
            get {
                return ResourceManager.GetString("HotKeyCommand_RecallPreset", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Replace cam by number.
        /// </summary>
        public static string HotKeyCommand_ReplaceCameraByNumber {
            get {
                return ResourceManager.GetString("HotKeyCommand_ReplaceCameraByNumber", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select cam by number.
        /// </summary>
        public static string HotKeyCommand_SelectCameraByNumber {
            get {
                return ResourceManager.GetString("HotKeyCommand_SelectCameraByNumber", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select camera from the currently active layout or camera panel by specified number..
        /// </summary>
        public static string HotKeyCommand_SelectCameraByNumber_Description {
            get {
                return ResourceManager.GetString("HotKeyCommand_SelectCameraByNumber_Description", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Confirm.
        /// </summary>
        public static string HotKeyCommand_SelectGlobal {
            get {
                return ResourceManager.GetString("HotKeyCommand_SelectGlobal", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select layout.
        /// </summary>
        public static string HotKeyCommand_SelectLayoutById {
            get {
                return ResourceManager.GetString("HotKeyCommand_SelectLayoutById", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select layout by #.
        /// </summary>
        public static string HotKeyCommand_SelectLayoutByNumber {
            get {
                return ResourceManager.GetString("HotKeyCommand_SelectLayoutByNumber", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select monitor by number.
        /// </summary>
        public static string HotKeyCommand_SelectMonitorByNumber {
            get {
                return ResourceManager.GetString("HotKeyCommand_SelectMonitorByNumber", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select next camera.
        /// </summary>
        public static string HotKeyCommand_SelectNextCamera {
            get {
                return ResourceManager.GetString("HotKeyCommand_SelectNextCamera", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select the next camera from the currently active layout or camera panel..
        /// </summary>
        public static string HotKeyCommand_SelectNextCamera_Description {
            get {
                return ResourceManager.GetString("HotKeyCommand_SelectNextCamera_Description", _resourceCulture);
            }
        }
    }
}
