/*
 * Exposes a block of localized interface strings as static read-only properties of the partial
 * StringResources class, with one property per resource key. Every getter does the same single
 * step: it passes a string literal identical to its own property name, together with the shared
 * _resourceCulture value, to ResourceManager.GetString and returns whatever comes back. No getter
 * caches its result, so each read is a fresh lookup that uses the value _resourceCulture holds at
 * that moment. There are no setters or parameters, and the properties are ordered alphabetically
 * by key, from ShiftType_OneShift to SystemToolbar_Programming_Caption.
 */
namespace DRAREREX.Framework.UI.LocalizableResources
{
    using System.CodeDom.Compiler;
    using System.Resources;
    
    
    /// <summary>
    ///    Класс ресурсов со строгой типизацией, предназначенный, в частности, для поиска
    ///    локализованных строк и т.д.
    /// </summary>
    public partial class StringResources {
        
        /// <summary>
        /// The three ShiftType keys are listed alphabetically, so ThreeShifts comes before
        /// TwoShifts even though the counts run one, two, three. Nothing in these getters maps a
        /// number of shifts to a key. Any code that chooses among them by count has to name the
        /// right property itself, because the listing order says nothing about the count.
        /// </summary>
        public static string ShiftType_OneShift {
            // The getter body runs on every read. Two reads of ShiftType_OneShift therefore make
            // two separate calls to ResourceManager.GetString, and no value is kept between them.
            get {
                // The key literal is the only link to the resource entry, and it is spelled
                // exactly like the property. If the literal is renamed but the property is not,
                // callers keep compiling while silently reading a different entry. Renaming the
                // property alone changes nothing at runtime. Because _resourceCulture is read on
                // each call, a change to it between two reads, for example from one culture to
                // another, makes the second read return the text for the new culture.
                return ResourceManager.GetString("ShiftType_OneShift", _resourceCulture);
            }
        }
        
        public static string ShiftType_ThreeShifts {
            get {
                return ResourceManager.GetString("ShiftType_ThreeShifts", _resourceCulture);
            }
        }
        
        public static string ShiftType_TwoShifts {
            get {
                return ResourceManager.GetString("ShiftType_TwoShifts", _resourceCulture);
            }
        }
        
        /// <summary>
        /// ShowButtons and ShowVideo are bare keys with no component prefix. They sort before the
        /// Size keys because "Sh" precedes "Si", and they follow the same single-lookup pattern as
        /// every other property here.
        /// </summary>
        public static string ShowButtons {
            get {
                return ResourceManager.GetString("ShowButtons", _resourceCulture);
            }
        }
        
        public static string ShowVideo {
            get {
                return ResourceManager.GetString("ShowVideo", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Among the Size keys, SizeControl, SizeParameterController and SizePrimitive are ordered
        /// by the letter after "Size": C, then Pa, then Pr. Each key is its own lookup, so a
        /// translation missing for one of them does not affect the others.
        /// </summary>
        public static string SizeControl_ControlButton_ToolTipTitle {
            get {
                return ResourceManager.GetString("SizeControl_ControlButton_ToolTipTitle", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The height and width picker titles are two independent entries. Any text they share,
        /// such as a common suffix, is not produced here and has to be kept consistent in the
        /// resource entries themselves.
        /// </summary>
        public static string SizeParameterController_HeightPickerTitle {
            get {
                return ResourceManager.GetString("SizeParameterController_HeightPickerTitle", _resourceCulture);
            }
        }
        
        public static string SizeParameterController_WidthPickerTitle {
            get {
                return ResourceManager.GetString("SizeParameterController_WidthPickerTitle", _resourceCulture);
            }
        }
        
        /// <summary>
        /// SizePrimitive_MaxValue and SizePrimitive_MinValue return only text. No numeric bound is
        /// computed, stored or checked by these getters; whatever limits the text describes are
        /// handled elsewhere.
        /// </summary>
        public static string SizePrimitive_MaxValue {
            get {
                return ResourceManager.GetString("SizePrimitive_MaxValue", _resourceCulture);
            }
        }
        
        public static string SizePrimitive_MinValue {
            get {
                return ResourceManager.GetString("SizePrimitive_MinValue", _resourceCulture);
            }
        }
        
        /// <summary>
        /// SliceFragmentTime_ToolTip_Text sorts before the SlideButton keys because "Slic" precedes
        /// "Slid". Like the others, it returns the stored text unchanged, with no formatting or
        /// trimming applied.
        /// </summary>
        public static string SliceFragmentTime_ToolTip_Text {
            get {
                return ResourceManager.GetString("SliceFragmentTime_ToolTip_Text", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The Layout and Map buttons each have a Text key and a Title_Text key, four lookups in
        /// total. The Title_Text key of each pair contains the Text key as a prefix, but the two
        /// are separate entries, so changing one does not change the other.
        /// </summary>
        public static string SlideButton_Layout_Text {
            get {
                return ResourceManager.GetString("SlideButton_Layout_Text", _resourceCulture);
            }
        }
        
        public static string SlideButton_Layout_Title_Text {
            get {
                return ResourceManager.GetString("SlideButton_Layout_Title_Text", _resourceCulture);
            }
        }
        
        public static string SlideButton_Map_Text {
            get {
                return ResourceManager.GetString("SlideButton_Map_Text", _resourceCulture);
            }
        }
        
        public static string SlideButton_Map_Title_Text {
            get {
                return ResourceManager.GetString("SlideButton_Map_Title_Text", _resourceCulture);
            }
        }
        
        /// <summary>
        /// SmsMessageEditor_MessageLabelText follows the same rule as the others: the literal must
        /// match the property name, and the culture is read fresh on each access.
        /// </summary>
        public static string SmsMessageEditor_MessageLabelText {
            get {
                return ResourceManager.GetString("SmsMessageEditor_MessageLabelText", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Two SoundLevel tooltip titles are exposed, one for the ControlButton and one for the
        /// MuteButton. Each is a separate entry, so they can be translated independently.
        /// </summary>
        public static string SoundLevel_ControlButton_ToolTipTitle {
            get {
                return ResourceManager.GetString("SoundLevel_ControlButton_ToolTipTitle", _resourceCulture);
            }
        }
        
        public static string SoundLevel_MuteButton_ToolTipTitle {
            get {
                return ResourceManager.GetString("SoundLevel_MuteButton_ToolTipTitle", _resourceCulture);
            }
        }
        
        /// <summary>
        /// SpecialFeaturesEditor_Caption is a single key with no sibling entries in this block.
        /// </summary>
        public static string SpecialFeaturesEditor_Caption {
            get {
                return ResourceManager.GetString("SpecialFeaturesEditor_Caption", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Status is a bare key. It sorts before every longer Status key because a name sorts ahead
        /// of any longer name that starts with it, which is why it comes before StatusBoardEditor
        /// and StatusFooterPanel.
        /// </summary>
        public static string Status {
            get {
                return ResourceManager.GetString("Status", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The StatusBoardEditor group holds eight keys. AddServer and AddServerTooltip are
        /// separate entries even though one name starts with the other, so the button text and its
        /// tooltip come from two distinct lookups.
        /// </summary>
        public static string StatusBoardEditor_AddServer {
            get {
                return ResourceManager.GetString("StatusBoardEditor_AddServer", _resourceCulture);
            }
        }
        
        public static string StatusBoardEditor_AddServerTooltip {
            get {
                return ResourceManager.GetString("StatusBoardEditor_AddServerTooltip", _resourceCulture);
            }
        }
        
        /// <summary>
        /// AllServers and SelectedServers are two independent labels. These getters do nothing to
        /// keep them related or to choose between them.
        /// </summary>
        public static string StatusBoardEditor_AllServers {
            get {
                return ResourceManager.GetString("StatusBoardEditor_AllServers", _resourceCulture);
            }
        }
        
        /// <summary>
        /// There is a tooltip key for removing a server but no RemoveServer caption key in this
        /// group. Only the tooltip text can be read through these properties.
        /// </summary>
        public static string StatusBoardEditor_RemoveServerTooltip {
            get {
                return ResourceManager.GetString("StatusBoardEditor_RemoveServerTooltip", _resourceCulture);
            }
        }
        
        public static string StatusBoardEditor_SelectedServers {
            get {
                return ResourceManager.GetString("StatusBoardEditor_SelectedServers", _resourceCulture);
            }
        }
        
        /// <summary>
        /// StatusBoardEditor_Title sorts after SelectedServers and before the ViewType keys because
        /// "T" falls between "S" and "V".
        /// </summary>
        public static string StatusBoardEditor_Title {
            get {
                return ResourceManager.GetString("StatusBoardEditor_Title", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The two ViewType keys, ShowAll and ShowOnlyProblem, are plain text lookups. Whatever
        /// filtering the labels describe is not performed by these getters.
        /// </summary>
        public static string StatusBoardEditor_ViewType_ShowAll {
            get {
                return ResourceManager.GetString("StatusBoardEditor_ViewType_ShowAll", _resourceCulture);
            }
        }
        
        public static string StatusBoardEditor_ViewType_ShowOnlyProblem {
            get {
                return ResourceManager.GetString("StatusBoardEditor_ViewType_ShowOnlyProblem", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The StatusFooterPanel group holds four keys: two for host counts and two for server
        /// states. They return label text only. No hosts are counted and no server state is judged
        /// here, so any figures shown beside these labels come from other code.
        /// </summary>
        public static string StatusFooterPanel_AllHostCount {
            get {
                return ResourceManager.GetString("StatusFooterPanel_AllHostCount", _resourceCulture);
            }
        }
        
        public static string StatusFooterPanel_CriticalStateOfServer {
            get {
                return ResourceManager.GetString("StatusFooterPanel_CriticalStateOfServer", _resourceCulture);
            }
        }
        
        /// <summary>
        /// PossibleProblemOfServer and CriticalStateOfServer are separate entries. Their
        /// alphabetical placement, Critical before Possible, says nothing about how severe each
        /// state is.
        /// </summary>
        public static string StatusFooterPanel_PossibleProblemOfServer {
            get {
                return ResourceManager.GetString("StatusFooterPanel_PossibleProblemOfServer", _resourceCulture);
            }
        }
        
        public static string StatusFooterPanel_ProblemHostCount {
            get {
                return ResourceManager.GetString("StatusFooterPanel_ProblemHostCount", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The SupervisorRolePropertyDescriptor group holds four keys: Category, Description,
        /// DisplayName and ExportDisplayName. DisplayName and ExportDisplayName are independent
        /// entries, so the two names can differ per culture without any code change.
        /// </summary>
        public static string SupervisorRolePropertyDescriptor_Category {
            get {
                return ResourceManager.GetString("SupervisorRolePropertyDescriptor_Category", _resourceCulture);
            }
        }
        
        public static string SupervisorRolePropertyDescriptor_Description {
            get {
                return ResourceManager.GetString("SupervisorRolePropertyDescriptor_Description", _resourceCulture);
            }
        }
        
        public static string SupervisorRolePropertyDescriptor_DisplayName {
            get {
                return ResourceManager.GetString("SupervisorRolePropertyDescriptor_DisplayName", _resourceCulture);
            }
        }
        
        /// <summary>
        /// ExportDisplayName sorts after DisplayName because "D" precedes "E". Nothing in this
        /// getter links the export name to the display name.
        /// </summary>
        public static string SupervisorRolePropertyDescriptor_ExportDisplayName {
            get {
                return ResourceManager.GetString("SupervisorRolePropertyDescriptor_ExportDisplayName", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The SystemInformationPage group holds twelve keys. The first four all begin with Allow:
        /// CollectEventDatabase, Dumps, Logs and SelfAnalyze. These are label strings only; no
        /// permission or setting is read or written by these getters.
        /// </summary>
        public static string SystemInformationPage_AllowCollectEventDatabase {
            get {
                return ResourceManager.GetString("SystemInformationPage_AllowCollectEventDatabase", _resourceCulture);
            }
        }
        
        public static string SystemInformationPage_AllowDumps {
            get {
                return ResourceManager.GetString("SystemInformationPage_AllowDumps", _resourceCulture);
            }
        }
        
        public static string SystemInformationPage_AllowLogs {
            get {
                return ResourceManager.GetString("SystemInformationPage_AllowLogs", _resourceCulture);
            }
        }
        
        public static string SystemInformationPage_AllowSelfAnalyze {
            get {
                return ResourceManager.GetString("SystemInformationPage_AllowSelfAnalyze", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Detectors and Modules are section labels within the SystemInformationPage group, sorted
        /// in among the other keys rather than kept together.
        /// </summary>
        public static string SystemInformationPage_Detectors {
            get {
                return ResourceManager.GetString("SystemInformationPage_Detectors", _resourceCulture);
            }
        }
        
        /// <summary>
        /// DriverVersion and SmartVersion return caption text, not version numbers. No version
        /// value is read or formatted here.
        /// </summary>
        public static string SystemInformationPage_DriverVersion {
            get {
                return ResourceManager.GetString("SystemInformationPage_DriverVersion", _resourceCulture);
            }
        }
        
        public static string SystemInformationPage_Header {
            get {
                return ResourceManager.GetString("SystemInformationPage_Header", _resourceCulture);
            }
        }
        
        public static string SystemInformationPage_Modules {
            get {
                return ResourceManager.GetString("SystemInformationPage_Modules", _resourceCulture);
            }
        }
        
        /// <summary>
        /// ProcessTool_Description and ProcessTool_Starter share the ProcessTool_ infix and sort
        /// next to each other. They are still two separate lookups.
        /// </summary>
        public static string SystemInformationPage_ProcessTool_Description {
            get {
                return ResourceManager.GetString("SystemInformationPage_ProcessTool_Description", _resourceCulture);
            }
        }
        
        public static string SystemInformationPage_ProcessTool_Starter {
            get {
                return ResourceManager.GetString("SystemInformationPage_ProcessTool_Starter", _resourceCulture);
            }
        }
        
        public static string SystemInformationPage_SmartVersion {
            get {
                return ResourceManager.GetString("SystemInformationPage_SmartVersion", _resourceCulture);
            }
        }
        
        /// <summary>
        /// SupportInformation is the last SystemInformationPage key and sorts after SmartVersion
        /// because "Su" follows "Sm".
        /// </summary>
        public static string SystemInformationPage_SupportInformation {
            get {
                return ResourceManager.GetString("SystemInformationPage_SupportInformation", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The SystemIntegrityBlockingPolicy group holds six keys. Five of them name individual
        /// reactions, and SystemIntegrityCompromisationReaction sorts last because "Sy" follows
        /// "St". The getters return only text; none of them blocks users, stops services or shuts
        /// anything down.
        /// </summary>
        public static string SystemIntegrityBlockingPolicy_BlockNonAdminUsers {
            get {
                return ResourceManager.GetString("SystemIntegrityBlockingPolicy_BlockNonAdminUsers", _resourceCulture);
            }
        }
        
        public static string SystemIntegrityBlockingPolicy_ShowWarningToAdminOnly {
            get {
                return ResourceManager.GetString("SystemIntegrityBlockingPolicy_ShowWarningToAdminOnly", _resourceCulture);
            }
        }
        
        public static string SystemIntegrityBlockingPolicy_ShowWarningToAllUsers {
            get {
                return ResourceManager.GetString("SystemIntegrityBlockingPolicy_ShowWarningToAllUsers", _resourceCulture);
            }
        }
        
        /// <summary>
        /// ShutdownServer and StopNonVitalServices are independent entries, and their order follows
        /// spelling ("Sh" before "St"), not the strength of the reaction.
        /// </summary>
        public static string SystemIntegrityBlockingPolicy_ShutdownServer {
            get {
                return ResourceManager.GetString("SystemIntegrityBlockingPolicy_ShutdownServer", _resourceCulture);
            }
        }
        
        public static string SystemIntegrityBlockingPolicy_StopNonVitalServices {
            get {
                return ResourceManager.GetString("SystemIntegrityBlockingPolicy_StopNonVitalServices", _resourceCulture);
            }
        }
        
        /// <summary>
        /// This key is the longest literal in the group. Its spelling must be matched character for
        /// character in the resource entry for the lookup to find it.
        /// </summary>
        public static string SystemIntegrityBlockingPolicy_SystemIntegrityCompromisationReaction {
            get {
                return ResourceManager.GetString("SystemIntegrityBlockingPolicy_SystemIntegrityCompromisationReaction", _resourceCulture);
            }
        }
        
        /// <summary>
        /// SystemIntegrityState provides three keys: Compromised, Trusted and Unknown. Any code
        /// that maps an integrity state to one of these names the property directly, because these
        /// getters take no state argument.
        /// </summary>
        public static string SystemIntegrityState_Compromised {
            get {
                return ResourceManager.GetString("SystemIntegrityState_Compromised", _resourceCulture);
            }
        }
        
        public static string SystemIntegrityState_Trusted {
            get {
                return ResourceManager.GetString("SystemIntegrityState_Trusted", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Unknown is listed last only because of alphabetical order. It has no default or fallback
        /// role inside these getters.
        /// </summary>
        public static string SystemIntegrityState_Unknown {
            get {
                return ResourceManager.GetString("SystemIntegrityState_Unknown", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The SystemJournal_ group holds nineteen keys. SystemJournal_AllUsers is a separate entry
        /// from SystemJournalController_AllDomains, even though both read as "all" labels.
        /// </summary>
        public static string SystemJournal_AllUsers {
            get {
                return ResourceManager.GetString("SystemJournal_AllUsers", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Six Button keys follow: Cancel, Clear, Export, Next, Previous and Search. Listed
        /// alphabetically, Next comes before Previous, so the order here does not match any
        /// on-screen order.
        /// </summary>
        public static string SystemJournal_Button_Cancel {
            get {
                return ResourceManager.GetString("SystemJournal_Button_Cancel", _resourceCulture);
            }
        }
        
        public static string SystemJournal_Button_Clear {
            get {
                return ResourceManager.GetString("SystemJournal_Button_Clear", _resourceCulture);
            }
        }
        
        public static string SystemJournal_Button_Export {
            get {
                return ResourceManager.GetString("SystemJournal_Button_Export", _resourceCulture);
            }
        }
        
        public static string SystemJournal_Button_Next {
            get {
                return ResourceManager.GetString("SystemJournal_Button_Next", _resourceCulture);
            }
        }
        
        public static string SystemJournal_Button_Previous {
            get {
                return ResourceManager.GetString("SystemJournal_Button_Previous", _resourceCulture);
            }
        }
        
        public static string SystemJournal_Button_Search {
            get {
                return ResourceManager.GetString("SystemJournal_Button_Search", _resourceCulture);
            }
        }
        
        /// <summary>
        /// This checkbox label is one long key. It sorts after the Button keys because "C" follows
        /// "B".
        /// </summary>
        public static string SystemJournal_CheckBoxToAddNewEventsIntoSearchResults {
            get {
                return ResourceManager.GetString("SystemJournal_CheckBoxToAddNewEventsIntoSearchResults", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The three DataView column headers cover date-time, description and severity.
        /// DataView_SeverityColumn, Label_Severity and the SystemMessageSeverity_ keys are three
        /// separate kinds of entry, so a column header and a filter label for severity can be
        /// worded differently.
        /// </summary>
        public static string SystemJournal_DataView_DateTimeColumn {
            get {
                return ResourceManager.GetString("SystemJournal_DataView_DateTimeColumn", _resourceCulture);
            }
        }
        
        public static string SystemJournal_DataView_DescriptionColumn {
            get {
                return ResourceManager.GetString("SystemJournal_DataView_DescriptionColumn", _resourceCulture);
            }
        }
        
        public static string SystemJournal_DataView_SeverityColumn {
            get {
                return ResourceManager.GetString("SystemJournal_DataView_SeverityColumn", _resourceCulture);
            }
        }
        
        /// <summary>
        /// ExportCanceled and ExportProgress are status texts for the journal export. These getters
        /// do not track any progress or cancellation.
        /// </summary>
        public static string SystemJournal_ExportCanceled {
            get {
                return ResourceManager.GetString("SystemJournal_ExportCanceled", _resourceCulture);
            }
        }
        
        public static string SystemJournal_ExportProgress {
            get {
                return ResourceManager.GetString("SystemJournal_ExportProgress", _resourceCulture);
            }
        }
        
        /// <summary>
        /// GroupBox_FilterParameters is the caption for the filter area. The five Label keys that
        /// follow are independent entries placed under it only by alphabetical order.
        /// </summary>
        public static string SystemJournal_GroupBox_FilterParameters {
            get {
                return ResourceManager.GetString("SystemJournal_GroupBox_FilterParameters", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Label_From and Label_To are not adjacent: SearchKeyword and Severity fall between them
        /// alphabetically. Each is still its own lookup.
        /// </summary>
        public static string SystemJournal_Label_From {
            get {
                return ResourceManager.GetString("SystemJournal_Label_From", _resourceCulture);
            }
        }
        
        public static string SystemJournal_Label_SearchKeyword {
            get {
                return ResourceManager.GetString("SystemJournal_Label_SearchKeyword", _resourceCulture);
            }
        }
        
        public static string SystemJournal_Label_Severity {
            get {
                return ResourceManager.GetString("SystemJournal_Label_Severity", _resourceCulture);
            }
        }
        
        public static string SystemJournal_Label_To {
            get {
                return ResourceManager.GetString("SystemJournal_Label_To", _resourceCulture);
            }
        }
        
        public static string SystemJournal_Label_User {
            get {
                return ResourceManager.GetString("SystemJournal_Label_User", _resourceCulture);
            }
        }
        
        /// <summary>
        /// SystemJournalController_AllDomains comes after every SystemJournal_ key. In this listing
        /// an underscore sorts before letters, so SystemJournal_ names precede
        /// SystemJournalController and SystemJournalDialog.
        /// </summary>
        public static string SystemJournalController_AllDomains {
            get {
                return ResourceManager.GetString("SystemJournalController_AllDomains", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The SystemJournalDialog group holds three keys: a domain label and two popup-menu
        /// entries, CheckAll and UncheckAll. The menu keys supply text only; no checking or
        /// unchecking happens here.
        /// </summary>
        public static string SystemJournalDialog_DomainLabelText {
            get {
                return ResourceManager.GetString("SystemJournalDialog_DomainLabelText", _resourceCulture);
            }
        }
        
        public static string SystemJournalDialog_PopupMenuCheckAll {
            get {
                return ResourceManager.GetString("SystemJournalDialog_PopupMenuCheckAll", _resourceCulture);
            }
        }
        
        public static string SystemJournalDialog_PopupMenuUncheckAll {
            get {
                return ResourceManager.GetString("SystemJournalDialog_PopupMenuUncheckAll", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The SystemMessage_ keys form the largest group in this block. SystemMessage_AcfaWorked
        /// is read by its name as it stands, exactly like every other entry.
        /// </summary>
        public static string SystemMessage_AcfaWorked {
            get {
                return ResourceManager.GetString("SystemMessage_AcfaWorked", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Several SystemMessage_ keys come in a plain version and an _IpDevice version, such as
        /// AlertStateClosed and AlertStateClosed_IpDevice. These getters make no choice between
        /// them; each variant is an independent lookup that its caller names directly.
        /// </summary>
        public static string SystemMessage_AlertStateClosed {
            get {
                return ResourceManager.GetString("SystemMessage_AlertStateClosed", _resourceCulture);
            }
        }
        
        public static string SystemMessage_AlertStateClosed_IpDevice {
            get {
                return ResourceManager.GetString("SystemMessage_AlertStateClosed_IpDevice", _resourceCulture);
            }
        }
        
        /// <summary>
        /// AlertStateClosedComment sorts after AlertStateClosed_IpDevice because the underscore
        /// sorts before "C" here. The result is the order Closed, Closed_IpDevice, ClosedComment,
        /// ClosedComment_IpDevice.
        /// </summary>
        public static string SystemMessage_AlertStateClosedComment {
            get {
                return ResourceManager.GetString("SystemMessage_AlertStateClosedComment", _resourceCulture);
            }
        }
        
        public static string SystemMessage_AlertStateClosedComment_IpDevice {
            get {
                return ResourceManager.GetString("SystemMessage_AlertStateClosedComment_IpDevice", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The AlertState keys NeedInspection, OnReview and Pending appear alphabetically. That
        /// order does not describe the order in which an alert moves through these states.
        /// </summary>
        public static string SystemMessage_AlertStateNeedInspection {
            get {
                return ResourceManager.GetString("SystemMessage_AlertStateNeedInspection", _resourceCulture);
            }
        }
        
        public static string SystemMessage_AlertStateOnReview {
            get {
                return ResourceManager.GetString("SystemMessage_AlertStateOnReview", _resourceCulture);
            }
        }
        
        public static string SystemMessage_AlertStatePending {
            get {
                return ResourceManager.GetString("SystemMessage_AlertStatePending", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The ArmStateChangedEZS group holds three keys: Arm, ArmPrivate and Disarm. The name
        /// segment EZS is part of each literal and must be matched exactly in the resource entry.
        /// </summary>
        public static string SystemMessage_ArmStateChangedEZS_Arm {
            get {
                return ResourceManager.GetString("SystemMessage_ArmStateChangedEZS_Arm", _resourceCulture);
            }
        }
        
        public static string SystemMessage_ArmStateChangedEZS_ArmPrivate {
            get {
                return ResourceManager.GetString("SystemMessage_ArmStateChangedEZS_ArmPrivate", _resourceCulture);
            }
        }
        
        public static string SystemMessage_ArmStateChangedEZS_Disarm {
            get {
                return ResourceManager.GetString("SystemMessage_ArmStateChangedEZS_Disarm", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Activated and Deactivated come in pairs for several subjects: camera recording,
        /// detectors, archive export, macro rules, relays, rules and voice notifications. Each pair
        /// is two unrelated lookups, so a missing translation for one half does not affect the
        /// other.
        /// </summary>
        public static string SystemMessage_CameraRecordActivated {
            get {
                return ResourceManager.GetString("SystemMessage_CameraRecordActivated", _resourceCulture);
            }
        }
        
        public static string SystemMessage_CameraRecordDeactivated {
            get {
                return ResourceManager.GetString("SystemMessage_CameraRecordDeactivated", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The CanNotExecuted keys cover alert-state changes, archive export, macro rules, preset
        /// movement and rules. Only ChangeAlertStateCanNotExecuted also has an _IpDevice variant.
        /// </summary>
        public static string SystemMessage_ChangeAlertStateCanNotExecuted {
            get {
                return ResourceManager.GetString("SystemMessage_ChangeAlertStateCanNotExecuted", _resourceCulture);
            }
        }
        
        public static string SystemMessage_ChangeAlertStateCanNotExecuted_IpDevice {
            get {
                return ResourceManager.GetString("SystemMessage_ChangeAlertStateCanNotExecuted_IpDevice", _resourceCulture);
            }
        }
        
        public static string SystemMessage_DetectorActivated {
            get {
                return ResourceManager.GetString("SystemMessage_DetectorActivated", _resourceCulture);
            }
        }
        
        public static string SystemMessage_DetectorActivated_IpDevice {
            get {
                return ResourceManager.GetString("SystemMessage_DetectorActivated_IpDevice", _resourceCulture);
            }
        }
        
        public static string SystemMessage_DetectorDeactivated {
            get {
                return ResourceManager.GetString("SystemMessage_DetectorDeactivated", _resourceCulture);
            }
        }
        
        public static string SystemMessage_DetectorDeactivated_IpDevice {
            get {
                return ResourceManager.GetString("SystemMessage_DetectorDeactivated_IpDevice", _resourceCulture);
            }
        }
        
        /// <summary>
        /// DetectorSpecified and DetectorWorked sort after the Detector Activated/Deactivated
        /// entries and their _IpDevice variants, because "S" and "W" follow "D".
        /// </summary>
        public static string SystemMessage_DetectorSpecified {
            get {
                return ResourceManager.GetString("SystemMessage_DetectorSpecified", _resourceCulture);
            }
        }
        
        public static string SystemMessage_DetectorWorked {
            get {
                return ResourceManager.GetString("SystemMessage_DetectorWorked", _resourceCulture);
            }
        }
        
        /// <summary>
        /// EmailNotificationHappend and the later SmsNotificationHappend share the same ending,
        /// which is used exactly as spelled. The literal and the resource entry must match
        /// character for character.
        /// </summary>
        public static string SystemMessage_EmailNotificationHappend {
            get {
                return ResourceManager.GetString("SystemMessage_EmailNotificationHappend", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The ExportFormArchive keys come in three: Activated, CanNotExecuted and Deactivated.
        /// They are text only; no export is started or stopped here.
        /// </summary>
        public static string SystemMessage_ExportFormArchiveActivated {
            get {
                return ResourceManager.GetString("SystemMessage_ExportFormArchiveActivated", _resourceCulture);
            }
        }
        
        public static string SystemMessage_ExportFormArchiveCanNotExecuted {
            get {
                return ResourceManager.GetString("SystemMessage_ExportFormArchiveCanNotExecuted", _resourceCulture);
            }
        }
        
        public static string SystemMessage_ExportFormArchiveDeactivated {
            get {
                return ResourceManager.GetString("SystemMessage_ExportFormArchiveDeactivated", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The FaceDetector and LprDetector keys follow the same three-part pattern: Recognized,
        /// Specified and Worked. These are parallel but separate entries, so wording changes in one
        /// set do not carry over to the other.
        /// </summary>
        public static string SystemMessage_FaceDetectorRecognized {
            get {
                return ResourceManager.GetString("SystemMessage_FaceDetectorRecognized", _resourceCulture);
            }
        }
        
        public static string SystemMessage_FaceDetectorSpecified {
            get {
                return ResourceManager.GetString("SystemMessage_FaceDetectorSpecified", _resourceCulture);
            }
        }
        
        public static string SystemMessage_FaceDetectorWorked {
            get {
                return ResourceManager.GetString("SystemMessage_FaceDetectorWorked", _resourceCulture);
            }
        }
        
        /// <summary>
        /// IpConnectionError sorts before all the IpDevice keys because "C" precedes "D". It has no
        /// _IpDevice variant.
        /// </summary>
        public static string SystemMessage_IpConnectionError {
            get {
                return ResourceManager.GetString("SystemMessage_IpConnectionError", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The IpDevice keys run from AcceptSettingsFailure to SignalRestored. Pairs such as
        /// Connected and Disconnected, or SignalLost and SignalRestored, are not adjacent, because
        /// alphabetical order puts other keys between them.
        /// </summary>
        public static string SystemMessage_IpDeviceAcceptSettingsFailure {
            get {
                return ResourceManager.GetString("SystemMessage_IpDeviceAcceptSettingsFailure", _resourceCulture);
            }
        }
        
        public static string SystemMessage_IpDeviceAuthorizationFailed {
            get {
                return ResourceManager.GetString("SystemMessage_IpDeviceAuthorizationFailed", _resourceCulture);
            }
        }
        
        public static string SystemMessage_IpDeviceConnected {
            get {
                return ResourceManager.GetString("SystemMessage_IpDeviceConnected", _resourceCulture);
            }
        }
        
        public static string SystemMessage_IpDeviceDisconnected {
            get {
                return ResourceManager.GetString("SystemMessage_IpDeviceDisconnected", _resourceCulture);
            }
        }
        
        public static string SystemMessage_IpDeviceInternalFailure {
            get {
                return ResourceManager.GetString("SystemMessage_IpDeviceInternalFailure", _resourceCulture);
            }
        }
        
        public static string SystemMessage_IpDeviceNetworkFailure {
            get {
                return ResourceManager.GetString("SystemMessage_IpDeviceNetworkFailure", _resourceCulture);
            }
        }
        
        public static string SystemMessage_IpDeviceRebooted {
            get {
                return ResourceManager.GetString("SystemMessage_IpDeviceRebooted", _resourceCulture);
            }
        }
        
        public static string SystemMessage_IpDeviceSerialNumberValidationFailed {
            get {
                return ResourceManager.GetString("SystemMessage_IpDeviceSerialNumberValidationFailed", _resourceCulture);
            }
        }
        
        public static string SystemMessage_IpDeviceSignalLost {
            get {
                return ResourceManager.GetString("SystemMessage_IpDeviceSignalLost", _resourceCulture);
            }
        }
        
        public static string SystemMessage_IpDeviceSignalRestored {
            get {
                return ResourceManager.GetString("SystemMessage_IpDeviceSignalRestored", _resourceCulture);
            }
        }
        
        public static string SystemMessage_LprDetectorRecognized {
            get {
                return ResourceManager.GetString("SystemMessage_LprDetectorRecognized", _resourceCulture);
            }
        }
        
        public static string SystemMessage_LprDetectorSpecified {
            get {
                return ResourceManager.GetString("SystemMessage_LprDetectorSpecified", _resourceCulture);
            }
        }
        
        public static string SystemMessage_LprDetectorWorked {
            get {
                return ResourceManager.GetString("SystemMessage_LprDetectorWorked", _resourceCulture);
            }
        }
        
        /// <summary>
        /// MacroNotFound sorts before the MacroRule keys because "N" precedes "R". The four
        /// MacroRule keys (Activated, AlertDetected, CanNotExecuted, Deactivated) mirror the four
        /// plain Rule keys further down.
        /// </summary>
        public static string SystemMessage_MacroNotFound {
            get {
                return ResourceManager.GetString("SystemMessage_MacroNotFound", _resourceCulture);
            }
        }
        
        public static string SystemMessage_MacroRuleActivated {
            get {
                return ResourceManager.GetString("SystemMessage_MacroRuleActivated", _resourceCulture);
            }
        }
        
        public static string SystemMessage_MacroRuleAlertDetected {
            get {
                return ResourceManager.GetString("SystemMessage_MacroRuleAlertDetected", _resourceCulture);
            }
        }
        
        public static string SystemMessage_MacroRuleCanNotExecuted {
            get {
                return ResourceManager.GetString("SystemMessage_MacroRuleCanNotExecuted", _resourceCulture);
            }
        }
        
        public static string SystemMessage_MacroRuleDeactivated {
            get {
                return ResourceManager.GetString("SystemMessage_MacroRuleDeactivated", _resourceCulture);
            }
        }
        
        /// <summary>
        /// MovementToPresetCanNotExecuted stands alone in its group. It is followed by the PeopleIn
        /// and PeopleOut counting texts, which return text only and do no counting.
        /// </summary>
        public static string SystemMessage_MovementToPresetCanNotExecuted {
            get {
                return ResourceManager.GetString("SystemMessage_MovementToPresetCanNotExecuted", _resourceCulture);
            }
        }
        
        public static string SystemMessage_PeopleInCounted {
            get {
                return ResourceManager.GetString("SystemMessage_PeopleInCounted", _resourceCulture);
            }
        }
        
        public static string SystemMessage_PeopleOutCounted {
            get {
                return ResourceManager.GetString("SystemMessage_PeopleOutCounted", _resourceCulture);
            }
        }
        
        /// <summary>
        /// PtzManualMoved and PtzPresetMoved are two separate movement texts, ordered by "M" before
        /// "P".
        /// </summary>
        public static string SystemMessage_PtzManualMoved {
            get {
                return ResourceManager.GetString("SystemMessage_PtzManualMoved", _resourceCulture);
            }
        }
        
        public static string SystemMessage_PtzPresetMoved {
            get {
                return ResourceManager.GetString("SystemMessage_PtzPresetMoved", _resourceCulture);
            }
        }
        
        /// <summary>
        /// QueueDetected and the two Relay keys each follow the same single-lookup pattern, with no
        /// shared state apart from _resourceCulture.
        /// </summary>
        public static string SystemMessage_QueueDetected {
            get {
                return ResourceManager.GetString("SystemMessage_QueueDetected", _resourceCulture);
            }
        }
        
        public static string SystemMessage_RelayActivated {
            get {
                return ResourceManager.GetString("SystemMessage_RelayActivated", _resourceCulture);
            }
        }
        
        public static string SystemMessage_RelayDeactivated {
            get {
                return ResourceManager.GetString("SystemMessage_RelayDeactivated", _resourceCulture);
            }
        }
        
        public static string SystemMessage_RuleActivated {
            get {
                return ResourceManager.GetString("SystemMessage_RuleActivated", _resourceCulture);
            }
        }
        
        /// <summary>
        /// RuleAlertDetected has an _IpDevice variant, while RuleActivated, RuleCanNotExecuted and
        /// RuleDeactivated do not.
        /// </summary>
        public static string SystemMessage_RuleAlertDetected {
            get {
                return ResourceManager.GetString("SystemMessage_RuleAlertDetected", _resourceCulture);
            }
        }
        
        public static string SystemMessage_RuleAlertDetected_IpDevice {
            get {
                return ResourceManager.GetString("SystemMessage_RuleAlertDetected_IpDevice", _resourceCulture);
            }
        }
        
        public static string SystemMessage_RuleCanNotExecuted {
            get {
                return ResourceManager.GetString("SystemMessage_RuleCanNotExecuted", _resourceCulture);
            }
        }
        
        public static string SystemMessage_RuleDeactivated {
            get {
                return ResourceManager.GetString("SystemMessage_RuleDeactivated", _resourceCulture);
            }
        }
        
        public static string SystemMessage_SmsNotificationHappend {
            get {
                return ResourceManager.GetString("SystemMessage_SmsNotificationHappend", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The StorageVolume group holds three keys: Error, HealthInMaintenance and HealthRestored.
        /// The two Health keys sort together after Error.
        /// </summary>
        public static string SystemMessage_StorageVolumeError {
            get {
                return ResourceManager.GetString("SystemMessage_StorageVolumeError", _resourceCulture);
            }
        }
        
        public static string SystemMessage_StorageVolumeHealthInMaintenance {
            get {
                return ResourceManager.GetString("SystemMessage_StorageVolumeHealthInMaintenance", _resourceCulture);
            }
        }
        
        public static string SystemMessage_StorageVolumeHealthRestored {
            get {
                return ResourceManager.GetString("SystemMessage_StorageVolumeHealthRestored", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The SystemIntegritySI_COMPROMISED and SystemIntegritySI_TRUSTED literals use an
        /// upper-case suffix. They are distinct from the SystemIntegrityState_ keys, so message
        /// text and state labels come from different entries.
        /// </summary>
        public static string SystemMessage_SystemIntegritySI_COMPROMISED {
            get {
                return ResourceManager.GetString("SystemMessage_SystemIntegritySI_COMPROMISED", _resourceCulture);
            }
        }
        
        public static string SystemMessage_SystemIntegritySI_TRUSTED {
            get {
                return ResourceManager.GetString("SystemMessage_SystemIntegritySI_TRUSTED", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The three User keys, covering alert closing or review, bookmarks and rule alerts, are
        /// independent message texts sorted by the letter after "User".
        /// </summary>
        public static string SystemMessage_UserAlertDetectedClosed {
            get {
                return ResourceManager.GetString("SystemMessage_UserAlertDetectedClosed", _resourceCulture);
            }
        }
        
        public static string SystemMessage_UserAlertDetectedOnReview {
            get {
                return ResourceManager.GetString("SystemMessage_UserAlertDetectedOnReview", _resourceCulture);
            }
        }
        
        public static string SystemMessage_UserBookmarkInserted {
            get {
                return ResourceManager.GetString("SystemMessage_UserBookmarkInserted", _resourceCulture);
            }
        }
        
        public static string SystemMessage_UserRuleAlertDetected {
            get {
                return ResourceManager.GetString("SystemMessage_UserRuleAlertDetected", _resourceCulture);
            }
        }
        
        /// <summary>
        /// VoiceNotificationActivated and VoiceNotificationDeactivated are the last SystemMessage_
        /// entries. SystemMessageParameter sorts after them because, in this listing, the
        /// underscore in SystemMessage_ comes before letters.
        /// </summary>
        public static string SystemMessage_VoiceNotificationActivated {
            get {
                return ResourceManager.GetString("SystemMessage_VoiceNotificationActivated", _resourceCulture);
            }
        }
        
        public static string SystemMessage_VoiceNotificationDeactivated {
            get {
                return ResourceManager.GetString("SystemMessage_VoiceNotificationDeactivated", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The SystemMessageParameter group holds three temperature-unit keys: Celsius, Fahrenheit
        /// and Kelvin. These getters only return unit text; no temperature is converted or
        /// formatted here.
        /// </summary>
        public static string SystemMessageParameter_TemperatureUnitCelsius {
            get {
                return ResourceManager.GetString("SystemMessageParameter_TemperatureUnitCelsius", _resourceCulture);
            }
        }
        
        public static string SystemMessageParameter_TemperatureUnitFahrenheit {
            get {
                return ResourceManager.GetString("SystemMessageParameter_TemperatureUnitFahrenheit", _resourceCulture);
            }
        }
        
        public static string SystemMessageParameter_TemperatureUnitKelvin {
            get {
                return ResourceManager.GetString("SystemMessageParameter_TemperatureUnitKelvin", _resourceCulture);
            }
        }
        
        /// <summary>
        /// UnknownTemperatureValue is a separate text entry. It has no effect on how the unit keys
        /// are looked up.
        /// </summary>
        public static string SystemMessageParameter_UnknownTemperatureValue {
            get {
                return ResourceManager.GetString("SystemMessageParameter_UnknownTemperatureValue", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The five SystemMessageSeverity keys are Alert, Audit, Debug, Error and Info. They are
        /// listed alphabetically, not by severity, so their position here must not be read as a
        /// ranking.
        /// </summary>
        public static string SystemMessageSeverity_Alert {
            get {
                return ResourceManager.GetString("SystemMessageSeverity_Alert", _resourceCulture);
            }
        }
        
        public static string SystemMessageSeverity_Audit {
            get {
                return ResourceManager.GetString("SystemMessageSeverity_Audit", _resourceCulture);
            }
        }
        
        public static string SystemMessageSeverity_Debug {
            get {
                return ResourceManager.GetString("SystemMessageSeverity_Debug", _resourceCulture);
            }
        }
        
        public static string SystemMessageSeverity_Error {
            get {
                return ResourceManager.GetString("SystemMessageSeverity_Error", _resourceCulture);
            }
        }
        
        public static string SystemMessageSeverity_Info {
            get {
                return ResourceManager.GetString("SystemMessageSeverity_Info", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The SystemToolbar keys mostly come in Caption and ToolTipTitle pairs per toolbar item.
        /// Each half is a separate lookup, so a button caption and its tooltip can differ in
        /// wording and in which cultures they are translated.
        /// </summary>
        public static string SystemToolbar_Archive_Caption {
            get {
                return ResourceManager.GetString("SystemToolbar_Archive_Caption", _resourceCulture);
            }
        }
        
        public static string SystemToolbar_Archive_ToolTipTitle {
            get {
                return ResourceManager.GetString("SystemToolbar_Archive_ToolTipTitle", _resourceCulture);
            }
        }
        
        /// <summary>
        /// ChangePassword_DisabledByAdmin_ToolTipTitle sorts between the Archive and Detectors
        /// entries because "C" falls between "A" and "D".
        /// </summary>
        public static string SystemToolbar_ChangePassword_DisabledByAdmin_ToolTipTitle {
            get {
                return ResourceManager.GetString("SystemToolbar_ChangePassword_DisabledByAdmin_ToolTipTitle", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Detectors comes before Devices because "Det" precedes "Dev".
        /// </summary>
        public static string SystemToolbar_Detectors_Caption {
            get {
                return ResourceManager.GetString("SystemToolbar_Detectors_Caption", _resourceCulture);
            }
        }
        
        public static string SystemToolbar_Detectors_ToolTipTitle {
            get {
                return ResourceManager.GetString("SystemToolbar_Detectors_ToolTipTitle", _resourceCulture);
            }
        }
        
        public static string SystemToolbar_Devices_Caption {
            get {
                return ResourceManager.GetString("SystemToolbar_Devices_Caption", _resourceCulture);
            }
        }
        
        public static string SystemToolbar_Devices_ToolTipTitle {
            get {
                return ResourceManager.GetString("SystemToolbar_Devices_ToolTipTitle", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Exit_Caption and Exit_ToolTipTitle return text only; no exit action is tied to these
        /// getters.
        /// </summary>
        public static string SystemToolbar_Exit_Caption {
            get {
                return ResourceManager.GetString("SystemToolbar_Exit_Caption", _resourceCulture);
            }
        }
        
        public static string SystemToolbar_Exit_ToolTipTitle {
            get {
                return ResourceManager.GetString("SystemToolbar_Exit_ToolTipTitle", _resourceCulture);
            }
        }
        
        public static string SystemToolbar_General_Caption {
            get {
                return ResourceManager.GetString("SystemToolbar_General_Caption", _resourceCulture);
            }
        }
        
        public static string SystemToolbar_General_ToolTipTitle {
            get {
                return ResourceManager.GetString("SystemToolbar_General_ToolTipTitle", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Journal_System is a two-part item name in both its Caption and ToolTipTitle keys, and it
        /// must be spelled the same way in the resource entries.
        /// </summary>
        public static string SystemToolbar_Journal_System_Caption {
            get {
                return ResourceManager.GetString("SystemToolbar_Journal_System_Caption", _resourceCulture);
            }
        }
        
        public static string SystemToolbar_Journal_System_ToolTipTitle {
            get {
                return ResourceManager.GetString("SystemToolbar_Journal_System_ToolTipTitle", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Permissions sorts before Programming because "Pe" precedes "Pr".
        /// </summary>
        public static string SystemToolbar_Permissions_Caption {
            get {
                return ResourceManager.GetString("SystemToolbar_Permissions_Caption", _resourceCulture);
            }
        }
        
        public static string SystemToolbar_Permissions_ToolTipTitle {
            get {
                return ResourceManager.GetString("SystemToolbar_Permissions_ToolTipTitle", _resourceCulture);
            }
        }
        
        /// <summary>
        /// SystemToolbar_Programming_Caption is the last key in this block. A new key keeps the
        /// alphabetical order only if it is placed at the point where its name sorts, using the
        /// same rule seen throughout, where an underscore comes before letters.
        /// </summary>
        public static string SystemToolbar_Programming_Caption {
            get {
                return ResourceManager.GetString("SystemToolbar_Programming_Caption", _resourceCulture);
            }
        }
    }
}
