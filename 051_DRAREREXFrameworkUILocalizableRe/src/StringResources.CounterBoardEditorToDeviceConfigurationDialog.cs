#pragma warning disable 1591
namespace DRAREREX.Framework.UI.LocalizableResources {
    
    
    public partial class StringResources {

        /// <summary>
        /// The counter board editor's averaging-interval labels begin here. Month and Weeks are two
        /// separate entries, and these getters never convert one unit into the other or choose
        /// between them; that choice is left to whoever reads them.
        /// </summary>
        public static string CounterBoardEditor_AveragingInterval_Month {
            // The property has a getter and no setter or backing field, so its text can change
            // only through the resource data or through _resourceCulture, never by assignment.
            get {
                // The key literal matches the property name character for character. Renaming only
                // the property keeps the lookup working but breaks callers, while editing only the
                // literal points the lookup at a different entry.
                return ResourceManager.GetString(
                                "CounterBoardEditor_AveragingInterval_Month", _resourceCulture);
            }
        }

        /// <summary>
        /// Each read repeats the lookup. With _resourceCulture unchanged, two reads in a row ask
        /// for the same entry, CounterBoardEditor_AveragingInterval_Weeks, in the same culture.
        /// </summary>
        public static string CounterBoardEditor_AveragingInterval_Weeks {
            get {
                // The culture argument is _resourceCulture as it stands at the moment of this
                // read, not a value captured when the class was first used.
                return ResourceManager.GetString(
                                "CounterBoardEditor_AveragingInterval_Weeks", _resourceCulture);
            }
        }

        /// <summary>
        /// Title text for the counter board editor. Like every getter here, it returns exactly what
        /// GetString yields, with no trimming, formatting or fallback literal.
        /// </summary>
        public static string CounterBoardEditor_Title {
            get {
                // Because the result is passed straight through, whatever the lookup yields for an
                // absent entry reaches the caller unchanged. Code that concatenates or measures
                // this title gets that value as is.
                return ResourceManager.GetString(
                                "CounterBoardEditor_Title", _resourceCulture);
            }
        }

        /// <summary>
        /// Description text whose key ends in _Desc. Any placeholders inside the stored text are
        /// left untouched, because the getter does no string formatting and callers must supply the
        /// arguments themselves.
        /// </summary>
        public static string CreateObvetixProcessDumpsOperation_Desc {
            get {
                // The getter makes one GetString call and nothing else, so each read costs one
                // resource lookup, and a caller that reads it inside a loop repeats that lookup
                // every time.
                return ResourceManager.GetString(
                                "CreateObvetixProcessDumpsOperation_Desc", _resourceCulture);
            }
        }

        /// <summary>
        /// The first of three entries sharing the CreateMap prefix. Each is fetched on its own, and
        /// none of the three reads or depends on another.
        /// </summary>
        public static string CreateMap_LoadImageResource {
            get {
                return ResourceManager.GetString(
                                "CreateMap_LoadImageResource", _resourceCulture);
            }
        }

        /// <summary>
        /// The property adds no logic of its own, so any exception raised while reading it comes
        /// from the GetString call below.
        /// </summary>
        public static string CreateMap_OutOfMemoryException {
            get {
                return ResourceManager.GetString(
                                "CreateMap_OutOfMemoryException", _resourceCulture);
            }
        }

        /// <summary>
        /// Like its two CreateMap neighbours, this entry is found only by its name, so reordering
        /// properties in this class changes no lookup.
        /// </summary>
        public static string CreateMap_SaveToStorageError {
            get {
                return ResourceManager.GetString(
                                "CreateMap_SaveToStorageError", _resourceCulture);
            }
        }

        /// <summary>
        /// Criterion entries come in pairs: a display name and a matching entry with the
        /// _ToolTipText suffix. Nothing in the getters ties the two together, so each must exist in
        /// the resource data under its own name.
        /// </summary>
        public static string CriterionView_LineIntersectionCriterion {
            get {
                return ResourceManager.GetString(
                                "CriterionView_LineIntersectionCriterion", _resourceCulture);
            }
        }

        /// <summary>
        /// Tooltip partner of the line-intersection criterion name. If its own entry is absent, it
        /// does not fall back to the name above.
        /// </summary>
        public static string CriterionView_LineIntersectionCriterion_ToolTipText {
            get {
                return ResourceManager.GetString(
                                "CriterionView_LineIntersectionCriterion_ToolTipText", _resourceCulture);
            }
        }

        /// <summary>
        /// Same name-plus-tooltip shape as the line-intersection pair. A new criterion label needs
        /// both a property here and a resource entry with the identical name; otherwise this lookup
        /// has nothing to find.
        /// </summary>
        public static string CriterionView_LongStayInZoneCriterion {
            get {
                return ResourceManager.GetString(
                                "CriterionView_LongStayInZoneCriterion", _resourceCulture);
            }
        }

        /// <summary>
        /// Tooltip for the long-stay criterion, read through its own key, so editing the
        /// display-name entry leaves this text unchanged.
        /// </summary>
        public static string CriterionView_LongStayInZoneCriterion_ToolTipText {
            get {
                return ResourceManager.GetString(
                                "CriterionView_LongStayInZoneCriterion_ToolTipText", _resourceCulture);
            }
        }

        /// <summary>
        /// This is the third of five criterion pairs shown here, giving ten properties that all use
        /// the identical one-call getter.
        /// </summary>
        public static string CriterionView_ManyObjectsInZoneCriterion {
            get {
                return ResourceManager.GetString(
                                "CriterionView_ManyObjectsInZoneCriterion", _resourceCulture);
            }
        }

        /// <summary>
        /// The lookup key is the full name including the _ToolTipText suffix. Dropping the suffix
        /// from the literal would return the display name instead of the tooltip.
        /// </summary>
        public static string CriterionView_ManyObjectsInZoneCriterion_ToolTipText {
            get {
                return ResourceManager.GetString(
                                "CriterionView_ManyObjectsInZoneCriterion_ToolTipText", _resourceCulture);
            }
        }

        /// <summary>
        /// MoveBetweenTwoZones and MoveInZone share a prefix but are distinct keys. The lookup
        /// matches whole names, so neither ever resolves to the other.
        /// </summary>
        public static string CriterionView_MoveBetweenTwoZonesCriterion {
            get {
                return ResourceManager.GetString(
                                "CriterionView_MoveBetweenTwoZonesCriterion", _resourceCulture);
            }
        }

        /// <summary>
        /// Tooltip for the move-between-zones criterion, fetched independently of its display-name
        /// partner.
        /// </summary>
        public static string CriterionView_MoveBetweenTwoZonesCriterion_ToolTipText {
            get {
                return ResourceManager.GetString(
                                "CriterionView_MoveBetweenTwoZonesCriterion_ToolTipText", _resourceCulture);
            }
        }

        /// <summary>
        /// The last criterion pair starts here. As with the others, the display name and tooltip
        /// live under two independent keys.
        /// </summary>
        public static string CriterionView_MoveInZoneCriterion {
            get {
                return ResourceManager.GetString(
                                "CriterionView_MoveInZoneCriterion", _resourceCulture);
            }
        }

        /// <summary>
        /// Completes the move-in-zone pair. Its text comes only from the entry named by this
        /// literal.
        /// </summary>
        public static string CriterionView_MoveInZoneCriterion_ToolTipText {
            get {
                return ResourceManager.GetString(
                                "CriterionView_MoveInZoneCriterion_ToolTipText", _resourceCulture);
            }
        }

        /// <summary>
        /// Day-of-week names come in a full form and a form with a Short suffix. Each form is its
        /// own resource key, so an abbreviation is read from a separate entry and never derived
        /// from the full name.
        /// </summary>
        public static string DayOfWeek_Friday {
            get {
                return ResourceManager.GetString(
                                "DayOfWeek_Friday", _resourceCulture);
            }
        }

        /// <summary>
        /// Short form of Friday. The code does not cut the full name down to make it, so any
        /// abbreviation rule lives entirely in the stored text.
        /// </summary>
        public static string DayOfWeek_FridayShort {
            get {
                return ResourceManager.GetString(
                                "DayOfWeek_FridayShort", _resourceCulture);
            }
        }

        /// <summary>
        /// Full Monday name. Its Short partner is a separate key and may be translated separately.
        /// </summary>
        public static string DayOfWeek_Monday {
            get {
                return ResourceManager.GetString(
                                "DayOfWeek_Monday", _resourceCulture);
            }
        }

        /// <summary>
        /// Short Monday name, read with the same culture argument as the full form, so the two stay
        /// in step only if both entries exist for that culture.
        /// </summary>
        public static string DayOfWeek_MondayShort {
            get {
                return ResourceManager.GetString(
                                "DayOfWeek_MondayShort", _resourceCulture);
            }
        }

        /// <summary>
        /// A run of DayOfWeek_Persian entries covers all seven days. They are keyed apart from the
        /// plain day names, so which set is shown is decided by the caller, not by this lookup.
        /// </summary>
        public static string DayOfWeek_PersianFriday {
            get {
                return ResourceManager.GetString(
                                "DayOfWeek_PersianFriday", _resourceCulture);
            }
        }

        /// <summary>
        /// Setting _resourceCulture does not make DayOfWeek_Monday return this entry's text. The
        /// Persian names are separate keys and must be read through these properties.
        /// </summary>
        public static string DayOfWeek_PersianMonday {
            get {
                return ResourceManager.GetString(
                                "DayOfWeek_PersianMonday", _resourceCulture);
            }
        }

        /// <summary>
        /// Persian Saturday name, fetched through its own literal key with the shared culture
        /// argument.
        /// </summary>
        public static string DayOfWeek_PersianSaturday {
            get {
                return ResourceManager.GetString(
                                "DayOfWeek_PersianSaturday", _resourceCulture);
            }
        }

        /// <summary>
        /// The members here are grouped by key prefix only. Nothing in the lookup depends on
        /// weekday order or on where a property sits.
        /// </summary>
        public static string DayOfWeek_PersianSunday {
            get {
                return ResourceManager.GetString(
                                "DayOfWeek_PersianSunday", _resourceCulture);
            }
        }

        /// <summary>
        /// Persian Thursday name. Like its siblings, it gets no fallback to the plain
        /// DayOfWeek_Thursday entry.
        /// </summary>
        public static string DayOfWeek_PersianThursday {
            get {
                return ResourceManager.GetString(
                                "DayOfWeek_PersianThursday", _resourceCulture);
            }
        }

        /// <summary>
        /// Persian Tuesday name, read afresh from the resource data on every access.
        /// </summary>
        public static string DayOfWeek_PersianTuesday {
            get {
                return ResourceManager.GetString(
                                "DayOfWeek_PersianTuesday", _resourceCulture);
            }
        }

        /// <summary>
        /// Last of the seven Persian day names, using the same single-call getter as the rest.
        /// </summary>
        public static string DayOfWeek_PersianWednesday {
            get {
                return ResourceManager.GetString(
                                "DayOfWeek_PersianWednesday", _resourceCulture);
            }
        }

        /// <summary>
        /// Full Saturday name. It is returned as stored, without case changes or padding.
        /// </summary>
        public static string DayOfWeek_Saturday {
            get {
                return ResourceManager.GetString(
                                "DayOfWeek_Saturday", _resourceCulture);
            }
        }

        /// <summary>
        /// Short Saturday name. No length limit is enforced here, so the stored text decides how
        /// short it is.
        /// </summary>
        public static string DayOfWeek_SaturdayShort {
            get {
                return ResourceManager.GetString(
                                "DayOfWeek_SaturdayShort", _resourceCulture);
            }
        }

        /// <summary>
        /// Full Sunday name. It belongs to the seven plain day names, each paired with a Short
        /// entry.
        /// </summary>
        public static string DayOfWeek_Sunday {
            get {
                return ResourceManager.GetString(
                                "DayOfWeek_Sunday", _resourceCulture);
            }
        }

        /// <summary>
        /// Short Sunday name, fetched by its own key like every other abbreviation here.
        /// </summary>
        public static string DayOfWeek_SundayShort {
            get {
                return ResourceManager.GetString(
                                "DayOfWeek_SundayShort", _resourceCulture);
            }
        }

        /// <summary>
        /// Full Thursday name. Because the key includes the day's English name, it stays fixed
        /// whatever the display culture is.
        /// </summary>
        public static string DayOfWeek_Thursday {
            get {
                return ResourceManager.GetString(
                                "DayOfWeek_Thursday", _resourceCulture);
            }
        }

        /// <summary>
        /// Short Thursday name. The culture used is whatever _resourceCulture holds when this
        /// getter runs.
        /// </summary>
        public static string DayOfWeek_ThursdayShort {
            get {
                return ResourceManager.GetString(
                                "DayOfWeek_ThursdayShort", _resourceCulture);
            }
        }

        /// <summary>
        /// Full Tuesday name, obtained with one GetString call per read.
        /// </summary>
        public static string DayOfWeek_Tuesday {
            get {
                return ResourceManager.GetString(
                                "DayOfWeek_Tuesday", _resourceCulture);
            }
        }

        /// <summary>
        /// Short Tuesday name. Its lookup shares nothing with the full form except the culture
        /// argument.
        /// </summary>
        public static string DayOfWeek_TuesdayShort {
            get {
                return ResourceManager.GetString(
                                "DayOfWeek_TuesdayShort", _resourceCulture);
            }
        }

        /// <summary>
        /// Full Wednesday name, the last plain full-form day name.
        /// </summary>
        public static string DayOfWeek_Wednesday {
            get {
                return ResourceManager.GetString(
                                "DayOfWeek_Wednesday", _resourceCulture);
            }
        }

        /// <summary>
        /// Short Wednesday name, completing the seven full and short pairs.
        /// </summary>
        public static string DayOfWeek_WednesdayShort {
            get {
                return ResourceManager.GetString(
                                "DayOfWeek_WednesdayShort", _resourceCulture);
            }
        }

        /// <summary>
        /// Days1, Days2 and Days5 are plain keys. The digit is only part of the key text, and the
        /// getter does no arithmetic or pluralisation with it.
        /// </summary>
        public static string Days1 {
            get {
                return ResourceManager.GetString(
                                "Days1", _resourceCulture);
            }
        }

        /// <summary>
        /// Reading Days2 calls GetString with the literal Days2. Days1 and Days5 follow the same
        /// shape, each with its own literal.
        /// </summary>
        public static string Days2 {
            get {
                return ResourceManager.GetString(
                                "Days2", _resourceCulture);
            }
        }

        /// <summary>
        /// Returned unformatted. If the stored text holds a placeholder, filling it in is up to the
        /// caller.
        /// </summary>
        public static string Days5 {
            get {
                return ResourceManager.GetString(
                                "Days5", _resourceCulture);
            }
        }

        /// <summary>
        /// Another entry with the _Desc suffix, handled exactly like the other description: one
        /// lookup, with the result returned as is.
        /// </summary>
        public static string DeleteTempFilesOperation_Desc {
            get {
                return ResourceManager.GetString(
                                "DeleteTempFilesOperation_Desc", _resourceCulture);
            }
        }

        /// <summary>
        /// The first of nine DemoModeNoticeForm entries. They share a prefix, but each is looked up
        /// on its own, and no property combines or selects among them.
        /// </summary>
        public static string DemoModeNoticeForm_AnyInactiveNoticeText {
            get {
                return ResourceManager.GetString(
                                "DemoModeNoticeForm_AnyInactiveNoticeText", _resourceCulture);
            }
        }

        /// <summary>
        /// Caption text for the notice form, read in the culture _resourceCulture holds when the
        /// form asks for it.
        /// </summary>
        public static string DemoModeNoticeForm_FormCaption {
            get {
                return ResourceManager.GetString(
                                "DemoModeNoticeForm_FormCaption", _resourceCulture);
            }
        }
        
        /// <summary>
        /// License-status text. If the stored entry is a template, this getter returns the template
        /// itself, since it does no formatting.
        /// </summary>
        public static string DemoModeNoticeForm_LicenseStatus {
            get {
                return ResourceManager.GetString(
                                "DemoModeNoticeForm_LicenseStatus", _resourceCulture);
            }
        }

        /// <summary>
        /// This entry, AnyInactiveNoticeText and NoticeText are three separate notice texts.
        /// Choosing which one to show happens outside these getters, which only fetch by name.
        /// </summary>
        public static string DemoModeNoticeForm_LicenseUnavailableNoticeText {
            get {
                return ResourceManager.GetString(
                                "DemoModeNoticeForm_LicenseUnavailableNoticeText", _resourceCulture);
            }
        }

        /// <summary>
        /// The general notice text, fetched through its own key with no link to the more specific
        /// notice entries around it.
        /// </summary>
        public static string DemoModeNoticeForm_NoticeText {
            get {
                return ResourceManager.GetString(
                                "DemoModeNoticeForm_NoticeText", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Four entries prefixed DemoModeNoticeForm_Server start here. Each maps one-to-one to a
        /// resource name, with no shared lookup or fallback.
        /// </summary>
        public static string DemoModeNoticeForm_ServerDemoExpired {
            get {
                return ResourceManager.GetString(
                                "DemoModeNoticeForm_ServerDemoExpired", _resourceCulture);
            }
        }

        /// <summary>
        /// Returns only the stored text for this key. It does not check any server state.
        /// </summary>
        public static string DemoModeNoticeForm_ServerDemoInactive {
            get {
                return ResourceManager.GetString(
                                "DemoModeNoticeForm_ServerDemoInactive", _resourceCulture);
            }
        }

        /// <summary>
        /// Looked up by the exact literal below. A resource entry with a different spelling or
        /// casing would not be matched unless the resource manager ignores case.
        /// </summary>
        public static string DemoModeNoticeForm_ServerInvalidKey {
            get {
                return ResourceManager.GetString(
                                "DemoModeNoticeForm_ServerInvalidKey", _resourceCulture);
            }
        }

        /// <summary>
        /// Last of the demo-notice entries. Like the others, it returns whatever the lookup
        /// produces for _resourceCulture.
        /// </summary>
        public static string DemoModeNoticeForm_ServerName {
            get {
                return ResourceManager.GetString(
                                "DemoModeNoticeForm_ServerName", _resourceCulture);
            }
        }

        /// <summary>
        /// The key uses ToolTip with a capital T, while the DesktopLayoutPanel keys below use
        /// Tooltip. Each literal must match its own stored entry's casing unless the resource
        /// manager is set to ignore case.
        /// </summary>
        public static string DesktopLayoutConfiguration_ToolTipTitle {
            get {
                return ResourceManager.GetString(
                                "DesktopLayoutConfiguration_ToolTipTitle", _resourceCulture);
            }
        }

        /// <summary>
        /// The first of six DesktopLayoutPanel tooltip titles, one per monitor state or monitor
        /// button. Each is fetched separately, and no state-to-text mapping exists in this code.
        /// </summary>
        public static string DesktopLayoutPanel_ActiveMonitor_TooltipTitle {
            get {
                return ResourceManager.GetString(
                                "DesktopLayoutPanel_ActiveMonitor_TooltipTitle", _resourceCulture);
            }
        }

        /// <summary>
        /// Title for the close-monitor button tooltip, keyed with the Tooltip casing used
        /// throughout this group.
        /// </summary>
        public static string DesktopLayoutPanel_CloseMonitorButton_TooltipTitle {
            get {
                return ResourceManager.GetString(
                                "DesktopLayoutPanel_CloseMonitorButton_TooltipTitle", _resourceCulture);
            }
        }

        /// <summary>
        /// Title for the copy-monitor button tooltip, independent of the close-button text above.
        /// </summary>
        public static string DesktopLayoutPanel_CopyMonitorButton_TooltipTitle {
            get {
                return ResourceManager.GetString(
                                "DesktopLayoutPanel_CopyMonitorButton_TooltipTitle", _resourceCulture);
            }
        }

        /// <summary>
        /// Tooltip title for an empty monitor, addressed only by this literal key.
        /// </summary>
        public static string DesktopLayoutPanel_EmptyMonitor_TooltipTitle {
            get {
                return ResourceManager.GetString(
                                "DesktopLayoutPanel_EmptyMonitor_TooltipTitle", _resourceCulture);
            }
        }

        /// <summary>
        /// Tooltip title for an inactive monitor. Which title a monitor gets is decided by the
        /// caller, not here.
        /// </summary>
        public static string DesktopLayoutPanel_InactiveMonitor_TooltipTitle {
            get {
                return ResourceManager.GetString(
                                "DesktopLayoutPanel_InactiveMonitor_TooltipTitle", _resourceCulture);
            }
        }

        /// <summary>
        /// Last of the six monitor tooltip titles, using the same single-call getter.
        /// </summary>
        public static string DesktopLayoutPanel_MainMonitor_TooltipTitle {
            get {
                return ResourceManager.GetString(
                                "DesktopLayoutPanel_MainMonitor_TooltipTitle", _resourceCulture);
            }
        }

        /// <summary>
        /// A short key with one underscore. Like every key here, it is matched as a whole name.
        /// </summary>
        public static string Detector_Name {
            get {
                return ResourceManager.GetString(
                                "Detector_Name", _resourceCulture);
            }
        }

        /// <summary>
        /// The lookup includes the full key path; a shorter name would not reach this entry.
        /// </summary>
        public static string DetectorConfiguration_GlobalTracker_Name {
            get {
                return ResourceManager.GetString(
                                "DetectorConfiguration_GlobalTracker_Name", _resourceCulture);
            }
        }

        /// <summary>
        /// Status text for snapshot loading. It is a plain lookup with no progress value built in,
        /// so any counts must be added by the caller.
        /// </summary>
        public static string DetectorEventInfoControl_SnapshotLoadingStatus {
            get {
                return ResourceManager.GetString(
                                "DetectorEventInfoControl_SnapshotLoadingStatus", _resourceCulture);
            }
        }

        /// <summary>
        /// The first of ten DetectorsConfigurationDialog entries, covering box titles, menu items,
        /// a tooltip and node texts. Each is fetched on its own, and none falls back to another.
        /// </summary>
        public static string DetectorsConfigurationDialog_CreateDetectorPropertiesBox_Title {
            get {
                return ResourceManager.GetString(
                                "DetectorsConfigurationDialog_CreateDetectorPropertiesBox_Title", _resourceCulture);
            }
        }

        /// <summary>
        /// Tooltip text for the graphical-primitive command, read in the current _resourceCulture.
        /// </summary>
        public static string DetectorsConfigurationDialog_CreateGraphicalPrimitive_ToolTip {
            get {
                return ResourceManager.GetString(
                                "DetectorsConfigurationDialog_CreateGraphicalPrimitive_ToolTip", _resourceCulture);
            }
        }

        /// <summary>
        /// Menu item text. Its suffix, _Text, is part of the key and must stay in the literal.
        /// </summary>
        public static string DetectorsConfigurationDialog_CreateVisualElementMenuItem_Text {
            get {
                return ResourceManager.GetString(
                                "DetectorsConfigurationDialog_CreateVisualElementMenuItem_Text", _resourceCulture);
            }
        }

        /// <summary>
        /// Menu item text for creating from a detector template. It is separate from the template
        /// node text that follows.
        /// </summary>
        public static string DetectorsConfigurationDialog_DetectorTemplateCreateMenuItem_Text {
            get {
                return ResourceManager.GetString(
                                "DetectorsConfigurationDialog_DetectorTemplateCreateMenuItem_Text", _resourceCulture);
            }
        }

        /// <summary>
        /// Display text for the detector template node, read afresh each time the tree asks for it.
        /// </summary>
        public static string DetectorsConfigurationDialog_DetectorTemplateNode_Text {
            get {
                return ResourceManager.GetString(
                                "DetectorsConfigurationDialog_DetectorTemplateNode_Text", _resourceCulture);
            }
        }

        /// <summary>
        /// Title for the dialog's left group, fetched by exact key.
        /// </summary>
        public static string DetectorsConfigurationDialog_LeftGroupTitle {
            get {
                return ResourceManager.GetString(
                                "DetectorsConfigurationDialog_LeftGroupTitle", _resourceCulture);
            }
        }

        /// <summary>
        /// Title for the object properties box. It is a different key from the create-detector
        /// properties box title above.
        /// </summary>
        public static string DetectorsConfigurationDialog_ObjectPropertiesBox_Title {
            get {
                return ResourceManager.GetString(
                                "DetectorsConfigurationDialog_ObjectPropertiesBox_Title", _resourceCulture);
            }
        }

        /// <summary>
        /// The two Remove menu item texts, for detector and for visual element, are independent
        /// entries with no shared wording logic.
        /// </summary>
        public static string DetectorsConfigurationDialog_RemoveDetectorMenuItem_Text {
            get {
                return ResourceManager.GetString(
                                "DetectorsConfigurationDialog_RemoveDetectorMenuItem_Text", _resourceCulture);
            }
        }

        /// <summary>
        /// Text for removing a visual element, the counterpart of the create menu item above.
        /// </summary>
        public static string DetectorsConfigurationDialog_RemoveVisualElementMenuItem_Text {
            get {
                return ResourceManager.GetString(
                                "DetectorsConfigurationDialog_RemoveVisualElementMenuItem_Text", _resourceCulture);
            }
        }

        /// <summary>
        /// Display text for the sensor group node, the last DetectorsConfigurationDialog entry.
        /// </summary>
        public static string DetectorsConfigurationDialog_SensorGroupNodeDisplayText {
            get {
                return ResourceManager.GetString(
                                "DetectorsConfigurationDialog_SensorGroupNodeDisplayText", _resourceCulture);
            }
        }

        /// <summary>
        /// DetectorType appears bare and with three suffixed variants. The bare key is a separate
        /// entry, not a default for the variants.
        /// </summary>
        public static string DetectorType {
            get {
                return ResourceManager.GetString(
                                "DetectorType", _resourceCulture);
            }
        }

        /// <summary>
        /// The literal spells the key exactly as the property name does. Both must keep that
        /// spelling together, since the lookup compares names as written.
        /// </summary>
        public static string DetectorType_Emdedded {
            get {
                return ResourceManager.GetString(
                                "DetectorType_Emdedded", _resourceCulture);
            }
        }

        /// <summary>
        /// One of the DetectorType variants. It is returned with no reference to the bare
        /// DetectorType text.
        /// </summary>
        public static string DetectorType_FaceAppeared {
            get {
                return ResourceManager.GetString(
                                "DetectorType_FaceAppeared", _resourceCulture);
            }
        }

        /// <summary>
        /// Last DetectorType variant, fetched through the same single GetString call.
        /// </summary>
        public static string DetectorType_PlateRecognized {
            get {
                return ResourceManager.GetString(
                                "DetectorType_PlateRecognized", _resourceCulture);
            }
        }

        /// <summary>
        /// The first of five DeviceActivateWizard entries: header, label, question, search button
        /// and title. Each is a separate key.
        /// </summary>
        public static string DeviceActivateWizard_HeaderText {
            get {
                return ResourceManager.GetString(
                                "DeviceActivateWizard_HeaderText", _resourceCulture);
            }
        }

        /// <summary>
        /// Label text, addressed by the full key including the _Label_Text tail.
        /// </summary>
        public static string DeviceActivateWizard_RequireAdditionalSettings_Label_Text {
            get {
                return ResourceManager.GetString(
                                "DeviceActivateWizard_RequireAdditionalSettings_Label_Text", _resourceCulture);
            }
        }

        /// <summary>
        /// Question text. If it needs values inserted, that happens after this getter returns.
        /// </summary>
        public static string DeviceActivateWizard_RunQuestion {
            get {
                return ResourceManager.GetString(
                                "DeviceActivateWizard_RunQuestion", _resourceCulture);
            }
        }

        /// <summary>
        /// Caption for the search button, read in the culture current at access time.
        /// </summary>
        public static string DeviceActivateWizard_SearchButtonText {
            get {
                return ResourceManager.GetString(
                                "DeviceActivateWizard_SearchButtonText", _resourceCulture);
            }
        }

        /// <summary>
        /// Wizard title. It is a separate entry from the header text above.
        /// </summary>
        public static string DeviceActivateWizard_Title {
            get {
                return ResourceManager.GetString(
                                "DeviceActivateWizard_Title", _resourceCulture);
            }
        }

        /// <summary>
        /// The first of three host labels under DeviceConfigurableObjectFactory. Deciding which
        /// label applies to a host is not done here.
        /// </summary>
        public static string DeviceConfigurableObjectFactory_DomainCandidateHost {
            get {
                return ResourceManager.GetString(
                                "DeviceConfigurableObjectFactory_DomainCandidateHost", _resourceCulture);
            }
        }

        /// <summary>
        /// Plain host label, the middle entry of the three.
        /// </summary>
        public static string DeviceConfigurableObjectFactory_Host {
            get {
                return ResourceManager.GetString(
                                "DeviceConfigurableObjectFactory_Host", _resourceCulture);
            }
        }

        /// <summary>
        /// Label for an unavailable host, fetched by its own literal key.
        /// </summary>
        public static string DeviceConfigurableObjectFactory_UnavailableHost {
            get {
                return ResourceManager.GetString(
                                "DeviceConfigurableObjectFactory_UnavailableHost", _resourceCulture);
            }
        }

        /// <summary>
        /// The large DeviceConfiguration block starts here. Buttons and commands there often come
        /// as a _Text entry and a _ToolTip entry that are looked up independently.
        /// </summary>
        public static string DeviceConfiguration_AutoDetectResetButton_Text {
            get {
                return ResourceManager.GetString(
                                "DeviceConfiguration_AutoDetectResetButton_Text", _resourceCulture);
            }
        }

        /// <summary>
        /// Tooltip for the auto-detect reset button. It is distinct from that button's _Text entry
        /// just above.
        /// </summary>
        public static string DeviceConfiguration_AutoDetectResetButton_ToolTip {
            get {
                return ResourceManager.GetString(
                                "DeviceConfiguration_AutoDetectResetButton_ToolTip", _resourceCulture);
            }
        }

        /// <summary>
        /// Tooltip for the auto-detect start button, with no matching _Text entry among these
        /// properties.
        /// </summary>
        public static string DeviceConfiguration_AutoDetectStartButton_ToolTip {
            get {
                return ResourceManager.GetString(
                                "DeviceConfiguration_AutoDetectStartButton_ToolTip", _resourceCulture);
            }
        }

        /// <summary>
        /// Copy and Cut captions for the camera group context menu are separate entries fetched
        /// independently.
        /// </summary>
        public static string DeviceConfiguration_CameraGroupContextMenu_Copy {
            get {
                return ResourceManager.GetString(
                                "DeviceConfiguration_CameraGroupContextMenu_Copy", _resourceCulture);
            }
        }

        /// <summary>
        /// Cut caption, read with one lookup per access.
        /// </summary>
        public static string DeviceConfiguration_CameraGroupContextMenu_Cut {
            get {
                return ResourceManager.GetString(
                                "DeviceConfiguration_CameraGroupContextMenu_Cut", _resourceCulture);
            }
        }

        /// <summary>
        /// The removing-host confirmation has a _Message entry and a _Warning entry. The getters
        /// return them separately, and the caller decides how they are combined.
        /// </summary>
        public static string DeviceConfiguration_ConfirmRemovingHostFromDomain_Message {
            get {
                return ResourceManager.GetString(
                                "DeviceConfiguration_ConfirmRemovingHostFromDomain_Message", _resourceCulture);
            }
        }

        /// <summary>
        /// Warning text for the same confirmation. No joining with the message happens here.
        /// </summary>
        public static string DeviceConfiguration_ConfirmRemovingHostFromDomain_Warning {
            get {
                return ResourceManager.GetString(
                                "DeviceConfiguration_ConfirmRemovingHostFromDomain_Warning", _resourceCulture);
            }
        }

        /// <summary>
        /// There are three device-testing-failure entries: a plain one, a notifier error message
        /// and a WithDetails variant. They are separate keys, and none is built from another.
        /// </summary>
        public static string DeviceConfiguration_DeviceTestingFailed {
            get {
                return ResourceManager.GetString(
                                "DeviceConfiguration_DeviceTestingFailed", _resourceCulture);
            }
        }

        /// <summary>
        /// Error text for the notifier case of a failed device test, fetched by exact key.
        /// </summary>
        public static string DeviceConfiguration_DeviceTestingFailed_NotifierErrorMessage {
            get {
                return ResourceManager.GetString(
                                "DeviceConfiguration_DeviceTestingFailed_NotifierErrorMessage", _resourceCulture);
            }
        }

        /// <summary>
        /// Detail text is not inserted by this getter. If the stored entry carries placeholders,
        /// the caller must format it with the details.
        /// </summary>
        public static string DeviceConfiguration_DeviceTestingFailedWithDetails {
            get {
                return ResourceManager.GetString(
                                "DeviceConfiguration_DeviceTestingFailedWithDetails", _resourceCulture);
            }
        }

        /// <summary>
        /// DisplayStream, RecordStream and StreamSettings are three separate stream labels, each
        /// with its own key.
        /// </summary>
        public static string DeviceConfiguration_DisplayStream {
            get {
                return ResourceManager.GetString(
                                "DeviceConfiguration_DisplayStream", _resourceCulture);
            }
        }

        /// <summary>
        /// Template entries come as a _Name and a matching Create_ToolTip, for email notifier,
        /// export agent, IP device, realtime recognizer and speaker. Each half is fetched
        /// independently.
        /// </summary>
        public static string DeviceConfiguration_EmailNotifierTemplate_Name {
            get {
                return ResourceManager.GetString(
                                "DeviceConfiguration_EmailNotifierTemplate_Name", _resourceCulture);
            }
        }

        /// <summary>
        /// Create tooltip for the email notifier template, separate from its _Name entry.
        /// </summary>
        public static string DeviceConfiguration_EmailNotifierTemplateCreate_ToolTip {
            get {
                return ResourceManager.GetString(
                                "DeviceConfiguration_EmailNotifierTemplateCreate_ToolTip", _resourceCulture);
            }
        }

        /// <summary>
        /// Export agent template name. Its tooltip partner follows as a separate key.
        /// </summary>
        public static string DeviceConfiguration_ExportAgentTemplate_Name {
            get {
                return ResourceManager.GetString(
                                "DeviceConfiguration_ExportAgentTemplate_Name", _resourceCulture);
            }
        }

        /// <summary>
        /// Create tooltip for the export agent template, read in the current culture.
        /// </summary>
        public static string DeviceConfiguration_ExportAgentTemplateCreate_ToolTip {
            get {
                return ResourceManager.GetString(
                                "DeviceConfiguration_ExportAgentTemplateCreate_ToolTip", _resourceCulture);
            }
        }

        /// <summary>
        /// Sensor-state texts are split into False, True and Unknown keys placed apart in this
        /// class. Mapping a state value to one of them happens outside these getters.
        /// </summary>
        public static string DeviceConfiguration_FalseSensorState {
            get {
                return ResourceManager.GetString(
                                "DeviceConfiguration_FalseSensorState", _resourceCulture);
            }
        }

        /// <summary>
        /// The IP device template has three entries: name, create tooltip and create menu item
        /// text.
        /// </summary>
        public static string DeviceConfiguration_IpDeviceTemplate_Name {
            get {
                return ResourceManager.GetString(
                                "DeviceConfiguration_IpDeviceTemplate_Name", _resourceCulture);
            }
        }

        /// <summary>
        /// Create tooltip for the IP device template, distinct from the menu item text below.
        /// </summary>
        public static string DeviceConfiguration_IpDeviceTemplateCreate_ToolTip {
            get {
                return ResourceManager.GetString(
                                "DeviceConfiguration_IpDeviceTemplateCreate_ToolTip", _resourceCulture);
            }
        }

        /// <summary>
        /// Menu item caption for creating an IP device template, the third of its three entries.
        /// </summary>
        public static string DeviceConfiguration_IpDeviceTemplateCreateMenuItem_Text {
            get {
                return ResourceManager.GetString(
                                "DeviceConfiguration_IpDeviceTemplateCreateMenuItem_Text", _resourceCulture);
            }
        }

        /// <summary>
        /// Left group title for device configuration. It is a separate key from the
        /// DetectorsConfigurationDialog left group title.
        /// </summary>
        public static string DeviceConfiguration_LeftGroupTitle {
            get {
                return ResourceManager.GetString(
                                "DeviceConfiguration_LeftGroupTitle", _resourceCulture);
            }
        }

        /// <summary>
        /// Preview title, fetched unformatted.
        /// </summary>
        public static string DeviceConfiguration_PreviewTitle {
            get {
                return ResourceManager.GetString(
                                "DeviceConfiguration_PreviewTitle", _resourceCulture);
            }
        }

        /// <summary>
        /// Name for the realtime recognizer external template. It is looked up on each read like
        /// every other entry.
        /// </summary>
        public static string DeviceConfiguration_RealtimeRecognizerExternal_Name {
            get {
                return ResourceManager.GetString(
                                "DeviceConfiguration_RealtimeRecognizerExternal_Name", _resourceCulture);
            }
        }

        /// <summary>
        /// Create tooltip partner of the realtime recognizer external name.
        /// </summary>
        public static string DeviceConfiguration_RealtimeRecognizerExternalCreate_ToolTip {
            get {
                return ResourceManager.GetString(
                                "DeviceConfiguration_RealtimeRecognizerExternalCreate_ToolTip", _resourceCulture);
            }
        }

        /// <summary>
        /// Record stream label, the companion of the display stream label above.
        /// </summary>
        public static string DeviceConfiguration_RecordStream {
            get {
                return ResourceManager.GetString(
                                "DeviceConfiguration_RecordStream", _resourceCulture);
            }
        }

        /// <summary>
        /// Three menu texts for removing a host from a domain: a plain one, one for another domain
        /// and one for a new domain. The caller picks which to show.
        /// </summary>
        public static string DeviceConfiguration_RemoveHostFromDomainMenuItem_Text {
            get {
                return ResourceManager.GetString(
                                "DeviceConfiguration_RemoveHostFromDomainMenuItem_Text", _resourceCulture);
            }
        }

        /// <summary>
        /// Menu text for removing a host to another domain, addressed by its full key.
        /// </summary>
        public static string DeviceConfiguration_RemoveHostFromDomainToAnotherDomainMenuItem_Text {
            get {
                return ResourceManager.GetString(
                                "DeviceConfiguration_RemoveHostFromDomainToAnotherDomainMenuItem_Text", _resourceCulture);
            }
        }

        /// <summary>
        /// Menu text for removing a host to a new domain, the last of the three.
        /// </summary>
        public static string DeviceConfiguration_RemoveHostFromDomainToNewDomainMenuItem_Text {
            get {
                return ResourceManager.GetString(
                                "DeviceConfiguration_RemoveHostFromDomainToNewDomainMenuItem_Text", _resourceCulture);
            }
        }

        /// <summary>
        /// Tooltip for the backup command, with no _Text partner among these properties.
        /// </summary>
        public static string DeviceConfiguration_RunBackup_ToolTip {
            get {
                return ResourceManager.GetString(
                                "DeviceConfiguration_RunBackup_ToolTip", _resourceCulture);
            }
        }

        /// <summary>
        /// Failure text for sending a telemetry command. It is returned as stored, with no error
        /// details added.
        /// </summary>
        public static string DeviceConfiguration_SendingTelemetryCommandFailed {
            get {
                return ResourceManager.GetString(
                                "DeviceConfiguration_SendingTelemetryCommandFailed", _resourceCulture);
            }
        }

        /// <summary>
        /// Sensor group box title, read through one GetString call.
        /// </summary>
        public static string DeviceConfiguration_SensorGroupBoxTitle {
            get {
                return ResourceManager.GetString(
                                "DeviceConfiguration_SensorGroupBoxTitle", _resourceCulture);
            }
        }

        /// <summary>
        /// Speaker template entries follow the _Name, Create_ToolTip and CreateMenuItem_Text
        /// pattern also used for IP devices.
        /// </summary>
        public static string DeviceConfiguration_SpeakerTemplate_Name {
            get {
                return ResourceManager.GetString(
                                "DeviceConfiguration_SpeakerTemplate_Name", _resourceCulture);
            }
        }

        /// <summary>
        /// Create tooltip for the speaker template.
        /// </summary>
        public static string DeviceConfiguration_SpeakerTemplateCreate_ToolTip {
            get {
                return ResourceManager.GetString(
                                "DeviceConfiguration_SpeakerTemplateCreate_ToolTip", _resourceCulture);
            }
        }

        /// <summary>
        /// Menu caption for creating a speaker template.
        /// </summary>
        public static string DeviceConfiguration_SpeakerTemplateCreateMenuItem_Text {
            get {
                return ResourceManager.GetString(
                                "DeviceConfiguration_SpeakerTemplateCreateMenuItem_Text", _resourceCulture);
            }
        }

        /// <summary>
        /// Menu caption for starting a device search, fetched by exact key.
        /// </summary>
        public static string DeviceConfiguration_StartDeviceSearchMenuItem_Text {
            get {
                return ResourceManager.GetString(
                                "DeviceConfiguration_StartDeviceSearchMenuItem_Text", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The stop-test-speaker button has a _Text entry and a _ToolTip entry placed next to each
        /// other here, each with its own lookup.
        /// </summary>
        public static string DeviceConfiguration_StopTestSpeakerButton_Text {
            get {
                return ResourceManager.GetString(
                                "DeviceConfiguration_StopTestSpeakerButton_Text", _resourceCulture);
            }
        }
        /// <summary>
        /// Tooltip partner of the stop-test-speaker button text.
        /// </summary>
        public static string DeviceConfiguration_StopTestSpeakerButton_ToolTip {
            get {
                return ResourceManager.GetString(
                                "DeviceConfiguration_StopTestSpeakerButton_ToolTip", _resourceCulture);
            }
        }

        /// <summary>
        /// Stream settings label, the third stream-related entry.
        /// </summary>
        public static string DeviceConfiguration_StreamSettings {
            get {
                return ResourceManager.GetString(
                                "DeviceConfiguration_StreamSettings", _resourceCulture);
            }
        }

        /// <summary>
        /// Text for an unsupported telemetry capability, returned as stored.
        /// </summary>
        public static string DeviceConfiguration_TelemetryCapabilityNotSupported {
            get {
                return ResourceManager.GetString(
                                "DeviceConfiguration_TelemetryCapabilityNotSupported", _resourceCulture);
            }
        }

        /// <summary>
        /// Preview title for the telemetry overview camera. It is a separate key from the general
        /// preview title.
        /// </summary>
        public static string DeviceConfiguration_TelemetryOverviewCameraPreviewTitle {
            get {
                return ResourceManager.GetString(
                                "DeviceConfiguration_TelemetryOverviewCameraPreviewTitle", _resourceCulture);
            }
        }

        /// <summary>
        /// The test notifier message body and subject come from two separate entries. Any values
        /// they need are filled in by the caller.
        /// </summary>
        public static string DeviceConfiguration_TestNotifier_TestMessageEMail {
            get {
                return ResourceManager.GetString(
                                "DeviceConfiguration_TestNotifier_TestMessageEMail", _resourceCulture);
            }
        }

        /// <summary>
        /// Subject line for the test notifier message, read in the current culture.
        /// </summary>
        public static string DeviceConfiguration_TestNotifier_TestMessageSubject {
            get {
                return ResourceManager.GetString(
                                "DeviceConfiguration_TestNotifier_TestMessageSubject", _resourceCulture);
            }
        }

        /// <summary>
        /// Caption for the test notifier button. Its tooltip follows as a separate key.
        /// </summary>
        public static string DeviceConfiguration_TestNotifierButton_Text {
            get {
                return ResourceManager.GetString(
                                "DeviceConfiguration_TestNotifierButton_Text", _resourceCulture);
            }
        }

        /// <summary>
        /// Tooltip for the test notifier button.
        /// </summary>
        public static string DeviceConfiguration_TestNotifierButton_ToolTip {
            get {
                return ResourceManager.GetString(
                                "DeviceConfiguration_TestNotifierButton_ToolTip", _resourceCulture);
            }
        }

        /// <summary>
        /// Base info text for the notifier test. The _SuccessfulOperation and _Testing entries that
        /// follow are separate keys, not suffixes added at run time.
        /// </summary>
        public static string DeviceConfiguration_TestNotifierInfo {
            get {
                return ResourceManager.GetString(
                                "DeviceConfiguration_TestNotifierInfo", _resourceCulture);
            }
        }

        /// <summary>
        /// Info text after a successful notifier test, fetched by its full key.
        /// </summary>
        public static string DeviceConfiguration_TestNotifierInfo_SuccessfulOperation {
            get {
                return ResourceManager.GetString(
                                "DeviceConfiguration_TestNotifierInfo_SuccessfulOperation", _resourceCulture);
            }
        }

        /// <summary>
        /// Info text shown while a notifier test is running, the last of the three.
        /// </summary>
        public static string DeviceConfiguration_TestNotifierInfo_Testing {
            get {
                return ResourceManager.GetString(
                                "DeviceConfiguration_TestNotifierInfo_Testing", _resourceCulture);
            }
        }

        /// <summary>
        /// One button caption covers relay or telemetry testing. The getter does not vary it by
        /// device kind.
        /// </summary>
        public static string DeviceConfiguration_TestRelayOrTelemetryButton_Text {
            get {
                return ResourceManager.GetString(
                                "DeviceConfiguration_TestRelayOrTelemetryButton_Text", _resourceCulture);
            }
        }

        /// <summary>
        /// Tooltip partner of the relay-or-telemetry test button text.
        /// </summary>
        public static string DeviceConfiguration_TestRelayOrTelemetryButton_ToolTip {
            get {
                return ResourceManager.GetString(
                                "DeviceConfiguration_TestRelayOrTelemetryButton_ToolTip", _resourceCulture);
            }
        }

        /// <summary>
        /// True sensor-state text, one of three state labels looked up separately.
        /// </summary>
        public static string DeviceConfiguration_TrueSensorState {
            get {
                return ResourceManager.GetString(
                                "DeviceConfiguration_TrueSensorState", _resourceCulture);
            }
        }

        /// <summary>
        /// Title for the unattached host group.
        /// </summary>
        public static string DeviceConfiguration_UnattachedHostGroup_Title {
            get {
                return ResourceManager.GetString(
                                "DeviceConfiguration_UnattachedHostGroup_Title", _resourceCulture);
            }
        }

        /// <summary>
        /// Title for the unattached IP devices group with the _Unsupported qualifier, addressed by
        /// its complete key.
        /// </summary>
        public static string DeviceConfiguration_UnattachedIpDevicesGroup_Unsupported_Title {
            get {
                return ResourceManager.GetString(
                                "DeviceConfiguration_UnattachedIpDevicesGroup_Unsupported_Title", _resourceCulture);
            }
        }

        /// <summary>
        /// Unknown sensor-state text, the third state label, fetched with no link to the True or
        /// False entries.
        /// </summary>
        public static string DeviceConfiguration_UnknownSensorState {
            get {
                return ResourceManager.GetString(
                                "DeviceConfiguration_UnknownSensorState", _resourceCulture);
            }
        }

        /// <summary>
        /// Two DeviceConfigurationController entries for the search object: an add-manually caption
        /// and a title.
        /// </summary>
        public static string DeviceConfigurationController_SearchObject_AddManually {
            get {
                return ResourceManager.GetString(
                                "DeviceConfigurationController_SearchObject_AddManually", _resourceCulture);
            }
        }

        /// <summary>
        /// Title for the search object, read on each access.
        /// </summary>
        public static string DeviceConfigurationController_SearchObject_Title {
            get {
                return ResourceManager.GetString(
                                "DeviceConfigurationController_SearchObject_Title", _resourceCulture);
            }
        }

        /// <summary>
        /// The DeviceConfigurationDialog entries start here and run to the end of the class, all
        /// using the same single-call getter.
        /// </summary>
        public static string DeviceConfigurationDialog_AcfaTreeNode {
            get {
                return ResourceManager.GetString(
                                "DeviceConfigurationDialog_AcfaTreeNode", _resourceCulture);
            }
        }

        /// <summary>
        /// Context menu text for adding a host to a domain. It is separate from the button tooltip
        /// that follows.
        /// </summary>
        public static string DeviceConfigurationDialog_AddHostToDomain_ContextMenuItem {
            get {
                return ResourceManager.GetString(
                                "DeviceConfigurationDialog_AddHostToDomain_ContextMenuItem", _resourceCulture);
            }
        }

        /// <summary>
        /// Tooltip for the add-host-to-domain button.
        /// </summary>
        public static string DeviceConfigurationDialog_AddHostToDomainButton_ToolTip {
            get {
                return ResourceManager.GetString(
                                "DeviceConfigurationDialog_AddHostToDomainButton_ToolTip", _resourceCulture);
            }
        }

        /// <summary>
        /// Menu text for adding an undiscovered host to a domain, a separate key from the plain
        /// add-host entry.
        /// </summary>
        public static string DeviceConfigurationDialog_AddUndiscoveredHostToDomainMenuItem {
            get {
                return ResourceManager.GetString(
                                "DeviceConfigurationDialog_AddUndiscoveredHostToDomainMenuItem", _resourceCulture);
            }
        }

        /// <summary>
        /// Text for the cameras tree node, fetched by exact key.
        /// </summary>
        public static string DeviceConfigurationDialog_CamerasTreeNode {
            get {
                return ResourceManager.GetString(
                                "DeviceConfigurationDialog_CamerasTreeNode", _resourceCulture);
            }
        }

        /// <summary>
        /// Message for when changes cannot be applied, returned without any cause appended.
        /// </summary>
        public static string DeviceConfigurationDialog_CantApplyChanges {
            get {
                return ResourceManager.GetString(
                                "DeviceConfigurationDialog_CantApplyChanges", _resourceCulture);
            }
        }

        /// <summary>
        /// Connected-devices label. If a count is shown with it, that count is added outside this
        /// getter.
        /// </summary>
        public static string DeviceConfigurationDialog_ConnectedDevices {
            get {
                return ResourceManager.GetString(
                                "DeviceConfigurationDialog_ConnectedDevices", _resourceCulture);
            }
        }

        /// <summary>
        /// CSV export error and success texts are two independent entries. Any file path or reason
        /// must be supplied by the caller.
        /// </summary>
        public static string DeviceConfigurationDialog_CsvExportError {
            get {
                return ResourceManager.GetString(
                                "DeviceConfigurationDialog_CsvExportError", _resourceCulture);
            }
        }

        /// <summary>
        /// Success text for CSV export, read in the culture current at access time.
        /// </summary>
        public static string DeviceConfigurationDialog_CsvExportSuccess {
            get {
                return ResourceManager.GetString(
                                "DeviceConfigurationDialog_CsvExportSuccess", _resourceCulture);
            }
        }

        /// <summary>
        /// Checkbox caption for devices, fetched on every read.
        /// </summary>
        public static string DeviceConfigurationDialog_DeviceCheckBoxText {
            get {
                return ResourceManager.GetString(
                                "DeviceConfigurationDialog_DeviceCheckBoxText", _resourceCulture);
            }
        }

        /// <summary>
        /// Devices label. It is a distinct key from the checkbox text above.
        /// </summary>
        public static string DeviceConfigurationDialog_Devices {
            get {
                return ResourceManager.GetString(
                                "DeviceConfigurationDialog_Devices", _resourceCulture);
            }
        }

        /// <summary>
        /// The DiscoveredIpDeviceControlls keys are used as spelled. The literal and the stored
        /// entry must match exactly, or the lookup misses.
        /// </summary>
        public static string DeviceConfigurationDialog_DiscoveredIpDeviceControlls_Login {
            get {
                return ResourceManager.GetString(
                                "DeviceConfigurationDialog_DiscoveredIpDeviceControlls_Login", _resourceCulture);
            }
        }

        /// <summary>
        /// The first of seven ModelView field labels for a discovered IP device: device id, its
        /// error, name, type, firmware, IP address and its alert.
        /// </summary>
        public static string DeviceConfigurationDialog_DiscoveredIpDeviceControlls_ModelView_DeviceId {
            get {
                return ResourceManager.GetString(
                                "DeviceConfigurationDialog_DiscoveredIpDeviceControlls_ModelView_DeviceId", _resourceCulture);
            }
        }

        /// <summary>
        /// Error text for the device id field. It is a separate key with the _Error tail and is not
        /// derived from the plain label.
        /// </summary>
        public static string DeviceConfigurationDialog_DiscoveredIpDeviceControlls_ModelView_DeviceId_Error {
            get {
                return ResourceManager.GetString(
                                "DeviceConfigurationDialog_DiscoveredIpDeviceControlls_ModelView_DeviceId_Error", _resourceCulture);
            }
        }

        /// <summary>
        /// Device name field label, fetched independently of its siblings.
        /// </summary>
        public static string DeviceConfigurationDialog_DiscoveredIpDeviceControlls_ModelView_DeviceName {
            get {
                return ResourceManager.GetString(
                                "DeviceConfigurationDialog_DiscoveredIpDeviceControlls_ModelView_DeviceName", _resourceCulture);
            }
        }

        /// <summary>
        /// Device type field label, using the same exact-key lookup.
        /// </summary>
        public static string DeviceConfigurationDialog_DiscoveredIpDeviceControlls_ModelView_DeviceType {
            get {
                return ResourceManager.GetString(
                                "DeviceConfigurationDialog_DiscoveredIpDeviceControlls_ModelView_DeviceType", _resourceCulture);
            }
        }

        /// <summary>
        /// Firmware field label. No version value is inserted by this getter.
        /// </summary>
        public static string DeviceConfigurationDialog_DiscoveredIpDeviceControlls_ModelView_Firmware {
            get {
                return ResourceManager.GetString(
                                "DeviceConfigurationDialog_DiscoveredIpDeviceControlls_ModelView_Firmware", _resourceCulture);
            }
        }

        /// <summary>
        /// IP address field label. Its alert text is the separate IpAddressAlert entry that
        /// follows.
        /// </summary>
        public static string DeviceConfigurationDialog_DiscoveredIpDeviceControlls_ModelView_IpAddress {
            get {
                return ResourceManager.GetString(
                                "DeviceConfigurationDialog_DiscoveredIpDeviceControlls_ModelView_IpAddress", _resourceCulture);
            }
        }

        /// <summary>
        /// Alert text for the IP address field, the last entry in the class. Like every other
        /// entry, it is read with a single GetString call in the current _resourceCulture.
        /// </summary>
        public static string DeviceConfigurationDialog_DiscoveredIpDeviceControlls_ModelView_IpAddressAlert {
            get {
                return ResourceManager.GetString(
                                "DeviceConfigurationDialog_DiscoveredIpDeviceControlls_ModelView_IpAddressAlert", _resourceCulture);
            }
        }
    }
}
#pragma warning restore 1591
