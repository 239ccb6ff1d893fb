/*
 * Holds the UI tuning for this build: feature-hiding switches, a few text settings and the color
 * scheme of the client. Each color is kept as a private string constant. A static Color property
 * hands that string to String2ColorConvertor.ToColor on every read, so nothing is cached and the
 * converter alone decides how names, comma-separated numbers and '#' hex strings are read. Two
 * gradient ends are not stored but computed from a partner color by raising its red, green and
 * blue channels. The public bool and string members are compile-time constants, so code in other
 * assemblies keeps the values it was built with until it is recompiled.
 */
using DRAREREX.Framework.Utility;
using System;
using System.Drawing;

namespace DRAREREX.Framework.UI.OEM
{
    /// <summary>
    /// Has no fields, constructor or setters; every member is either a constant or a getter
    /// computed from constants, so there is no initialization order to keep.
    /// </summary>
    public static class OemUiTuning
    {
        /// <summary>
        /// Splitting an empty string without RemoveEmptyEntries yields a one-element array holding
        /// an empty string, so this array is never empty and a lookup of a real format name finds
        /// nothing. Unlike the lists in OemParameters, it splits on ',' rather than ';'.
        /// </summary>
        public static string[] HiddenExportFormats => "".Split(',');
        /// <summary>
        /// Every bool from here through HideUtilities is false, so each switch in this run is off.
        /// Because these are const, code in other assemblies keeps the value it was compiled with
        /// until it is rebuilt.
        /// </summary>
        public const bool HideAllWebServerFeatures = false;
        /// <summary>
        /// These are two single-word parts with no dots or 'DC=' markers of their own, and this
        /// class does not join them into a full LDAP domain.
        /// </summary>
        public const string BaseLdapDomain = "company";
        public const string BaseLdapSuffix = "domain";
        public const string PrefixArchiveName = "";
        public const bool HideLicenseItemsForGreenITCertification = false;
        public const bool DisplayOnlyMajorMinorVersion = false;
        /// <summary>
        /// HideAllDetectorAndSearchFeatures and HideDetectorFeatures are independent constants;
        /// nothing in this class ties one to the other, so each has to be set on its own.
        /// </summary>
        public const bool HideAllDetectorAndSearchFeatures = false;
        public const bool HideDetectorFeatures = false;
        public const bool HideProgrammingFeatures = false;
        public const bool HideLprAndFaceGrid = false;
        public const bool HideFaceDetactorFeature = false;
        public const bool HideLprDetectorFeature = false;
        public const bool HideTitleSearchFeature = false;
        private const bool HideFaceRealtimeDetection_private = false;
        public const bool HideFaceRealtimeDetection = false;
        public const bool HideFireAndSecurityAlarmFeatures = false;
        public const bool HideAllFailoverFeatures = false;
        public const bool HideCpuInfoText = false;
        public const bool HideTitleUserInfoText = false;
        public const bool HideAllTimeCompressorFeatures = false;
        public const bool SkipHostsOnObjectTreePanel = false;
        public const bool HideMetadataSettingStoragePath = false;
        /// <summary>
        /// This switch stands apart from the HideCheckBox switches further down; each is its own
        /// constant and none implies another here.
        /// </summary>
        public const bool HideAllParametersAddingDevices = false;
        public const bool HideEmailNotifierButton = false;
        public const bool HideSpeakerNotifierButton = false;
        public const bool HideExportAgentButton = false;
        public const bool HideHotKeysSetting = false;
        /// <summary>
        /// This switch is independent of LdapAvailableForLicenseTypePro below, which is true; this
        /// class does not combine the two.
        /// </summary>
        public const bool HideAllLdapFeatures = false;
        public const bool HideAllowUnprotectedExportFeature = false;
        public const bool BlockPasswordAndUserLockingPolicy = false;
        public const bool HideHostInfoButtons = false;
        public const bool HideDomainFeatures = false;
        public const bool HideTagNTrackFeature = false;
        public const bool HideEmbededStorageFeature = false;
        public const bool HideImportFeature = false;
        public const bool HideCalendarSettings = false;
        public const bool HideAllToursPTZ = false;
        public const bool HideDefaultPasswordShow = false;
        public const bool HideDemoModeStatusShow = false;
        public const bool HideShowHeatMapCheckInSearchMode = false;
        public const bool HideRecordingModeByMotion = false;
        public const bool HideCheckBoxFullSupportedDevices = false;
        public const bool HideCheckBoxManuallySupportedDevices = false;
        public const bool HideCheckBoxUnsupportedDevices = false;
        public const bool HideCheckBoxSendSettingsDevice = false;
        public const bool HideShowVideoBufferingInDeviceSetting = false;
        public const bool HideShowAlternativeViewInDeviceSetting = false;
        public const bool HideMessageBoardOnLayoutPanel = false;
        public const bool HideaStatisticsBoardOnLayoutPanel = false;
        public const bool HideArchiveViewDepthProperty = false;
        public const bool HideVideoWallButton = false;
        /// <summary>
        /// It is the only switch here worded as 'all except devices'; like the rest, it is a plain
        /// false with no logic attached in this class.
        /// </summary>
        public const bool HideAllFeaturesInRestrictionsTreeExceptDevices = false;
        public const bool HideLayoutTrustedInSecuretyPolicy = false;
        public const bool HideRevertButtonInRestoreUtility = false;
        public const bool HideResetButton = false;
        public const bool HideEventButtonPanelInLayout = false;
        public const bool ShowInfoRefButton = false;
        public const bool HideConfigurator = false;
        public const bool HideUtilities = false;
        /// <summary>
        /// Set true, unlike the Hide run above; both are named for the Pro license type, which
        /// OemParameters.LicenseProSupport also sets to true.
        /// </summary>
        public const bool LdapAvailableForLicenseTypePro = true;
        public const bool ArchiveReplicasAvailableForLicenseTypePro = true;
        /// <summary>
        /// This is the only Hide switch in this class that is set to true.
        /// </summary>
        public const bool HidePersianCalendarType = true;
        /// <summary>
        /// These are two independent full-screen switches, both true, one for the main monitor and
        /// one for the additional monitor.
        /// </summary>
        public const bool UseFullScreenOnMainMonitor = true;
        public const bool UseFullScreenOnAdditionMonitor = true;
        /// <summary>
        /// It is off here, yet the CustomScrollBar colors near the end are defined unconditionally;
        /// this flag does not gate them within this class.
        /// </summary>
        public const bool EnableCustomScrollBar = false;
        public const bool EnableMultiArchiveTimelineSync = false;
        private const string hiddenExportFormats = "";
        /// <summary>
        /// Every color below follows this pattern. An expression-bodied property passes its private
        /// string to ToColor on each access, so a new Color is built per read. Whatever the
        /// converter does with a string it cannot read happens when the property is read, not when
        /// the class loads.
        /// </summary>
        public static Color SystemToolbarButtonTextColor => String2ColorConvertor.ToColor(systemToolbarButtonTextColor);
        /// <summary>
        /// This one is given as a color name. Other entries use comma-separated numbers or a '#'
        /// hex string, and every form relies on String2ColorConvertor alone.
        /// </summary>
        private const string systemToolbarButtonTextColor = "White";
        public static Color SystemMenuExitTextColor => String2ColorConvertor.ToColor(systemMenuExitTextColor);
        private const string systemMenuExitTextColor = "255,85,85";
        public static Color TopPanelButtonTextColor => String2ColorConvertor.ToColor(topPanelButtonTextColor);
        private const string topPanelButtonTextColor = "Black";
        public static Color TopPanelDisableButtonTextColor => String2ColorConvertor.ToColor(topPanelDisableButtonTextColor);
        private const string topPanelDisableButtonTextColor = "150,138,213";
        public static Color AlertPanelBackColor => String2ColorConvertor.ToColor(alertPanelBackColor);
        private const string alertPanelBackColor = "80,48,48";
        public static Color TextHighlightColor => String2ColorConvertor.ToColor(textHighlightColor);
        private const string textHighlightColor = "0,230,255";
        public static Color HeaderBackColor => String2ColorConvertor.ToColor(headerBackColor);
        /// <summary>
        /// It is written with a two-digit '00' first field and is the same string as
        /// panelBackColor. The two are separate constants, so editing one does not change the
        /// other.
        /// </summary>
        private const string headerBackColor = "00,85,89";
        public static Color LabelBackColor => String2ColorConvertor.ToColor(labelBackColor);
        private const string labelBackColor = "220,225,225";
        public static Color ControlBackColor => String2ColorConvertor.ToColor(controlBackColor);
        private const string controlBackColor = "232,239,239";
        public static Color HeaderTextColor => String2ColorConvertor.ToColor(headerTextColor);
        private const string headerTextColor = "White";
        public static Color LabelTextColor => String2ColorConvertor.ToColor(labelTextColor);
        private const string labelTextColor = "Black";
        public static Color DisabledLabelTextColor => String2ColorConvertor.ToColor(disabledLabelTextColor);
        private const string disabledLabelTextColor = "240,240,240";
        public static Color ColoredLabelTextColor => String2ColorConvertor.ToColor(coloredLabelTextColor);
        private const string coloredLabelTextColor = "Black";
        /// <summary>
        /// This constant is declared before its property, the reverse of the order around it. Const
        /// values are resolved at compile time, so either order compiles.
        /// </summary>
        private const string panelBackColor = "00,85,89";
        public static Color PanelBackColor => String2ColorConvertor.ToColor(panelBackColor);
        public static Color DeviceInfoTableLineColor => String2ColorConvertor.ToColor(deviceInfoTableLineColor);
        private const string deviceInfoTableLineColor = "182,177,188";
        /// <summary>
        /// This is the end color of the enabled-button gradient pair. Unlike most entries, its
        /// partner on the next property is computed from it rather than stored.
        /// </summary>
        public static Color ButtonEnabledColorTo => String2ColorConvertor.ToColor(buttonEnabledColor); // цвет кнопки
        /// <summary>
        /// Raises the To color by 76 in each of red, green and blue, capped at 255, and keeps its
        /// alpha: a channel of 100 becomes 176, and one of 200 becomes 255 rather than 276. The cap
        /// keeps Color.FromArgb inside 0–255, where it throws otherwise. ButtonEnabledColorTo is
        /// read four times, so its string goes through ToColor four times per access.
        /// </summary>
        public static Color ButtonEnabledColorFrom => Color.FromArgb(ButtonEnabledColorTo.A, Math.Min(ButtonEnabledColorTo.R + 76, 255), Math.Min(ButtonEnabledColorTo.G + 76, 255),
            Math.Min(ButtonEnabledColorTo.B + 76, 255));
        /// <summary>
        /// A named color, declared after the two properties that use it, which const allows.
        /// </summary>
        private const string buttonEnabledColor = "DarkGray";
        /// <summary>
        /// Here the stored color is the From end and the To end is derived, the reverse of the
        /// enabled-button pair above.
        /// </summary>
        public static Color ButtonDisabledColorFrom => String2ColorConvertor.ToColor(buttonDisabledColor); // цвет кнопки когда кнопка выключена
        /// <summary>
        /// Adds 30 to red, green and blue with the same 255 cap and kept alpha: a channel of 50
        /// becomes 80, and one of 240 becomes 255 rather than 270. ButtonDisabledColorFrom is also
        /// converted four times per access.
        /// </summary>
        public static Color ButtonDisabledColorTo => Color.FromArgb(ButtonDisabledColorFrom.A, Math.Min(ButtonDisabledColorFrom.R + 30, 255),
            Math.Min(ButtonDisabledColorFrom.G + 30, 255), Math.Min(ButtonDisabledColorFrom.B + 30, 255));
        /// <summary>
        /// It is the same string as rootLevelColor further down, but a separate constant, so a
        /// change to one leaves the other as it was.
        /// </summary>
        private const string buttonDisabledColor = "83,112,113";
        /// <summary>
        /// These are the backing strings for ObjectTreeInactiveTextColor, ObjectTreeActiveTextColor
        /// and TopSystemInfoTextColor, whose properties come much later in the class.
        /// </summary>
        private const string objectTreeInactiveTextColor = "Red";
        private const string objectTreeActiveTextColor = "White";
        private const string topSystemInfoTextColor = "Black";
        public static Color DisarmedBorderTextColor => String2ColorConvertor.ToColor(disarmedBorderTextColor);
        private const string disarmedBorderTextColor = "White";
        public static Color ArmedBorderTextColor => String2ColorConvertor.ToColor(armedBorderTextColor);
        private const string armedBorderTextColor = "White";
        public static Color DisarmedBorderColor => String2ColorConvertor.ToColor(disarmedBorderColor);
        /// <summary>
        /// It is one of four border colors written as '#' and six hex digits; the selected and
        /// freeze borders use four comma-separated numbers instead.
        /// </summary>
        private const string disarmedBorderColor = "#0b5c60";
        public static Color ArmedBorderColor => String2ColorConvertor.ToColor(armedBorderColor);
        private const string armedBorderColor = "#2b3b3c";
        public static Color SelectedBorderColor => String2ColorConvertor.ToColor(selectedBorderColor);
        /// <summary>
        /// It has four comma-separated fields instead of three; what the extra field stands for is
        /// defined by String2ColorConvertor, not here.
        /// </summary>
        private const string selectedBorderColor = "255,0,171,180";
        public static Color AlertBorderColor => String2ColorConvertor.ToColor(alertBorderColor);
        private const string alertBorderColor = "#801a1a";
        public static Color ArchiveBorderColor => String2ColorConvertor.ToColor(archiveBorderColor);
        private const string archiveBorderColor = "#5f6564";
        public static Color FreezeBorderColor => String2ColorConvertor.ToColor(freezeBorderColor);
        private const string freezeBorderColor = "179,0,204,255";
        public static Color RootLevelColor => String2ColorConvertor.ToColor(rootLevelColor);
        /// <summary>
        /// It is the same string as buttonDisabledColor, so the root level and the disabled-button
        /// From color come out alike unless one of them is edited.
        /// </summary>
        private const string rootLevelColor = "83,112,113";
        public static Color PanelBorderColor => String2ColorConvertor.ToColor(panelBorderColor);
        private const string panelBorderColor = "117,117,122";
        /// <summary>
        /// The five archive state colors here are distinct strings;
        /// UsedArchiveDomesticVolumeReadyBackColor and AllRecordSettingsPanelBackColor near the end
        /// reuse two of their values as separate constants.
        /// </summary>
        public static Color ReadyArchiveBackColor => String2ColorConvertor.ToColor(readyArchiveBackColor);
        private const string readyArchiveBackColor = "190,243,187"; // цвет готового архива в архиве
        public static Color UnreadyArchiveBackColor => String2ColorConvertor.ToColor(unreadyArchiveBackColor);
        private const string unreadyArchiveBackColor = "225,225,227";// цвет неготового архива в архиве
        public static Color FailoverArchiveBackColor => String2ColorConvertor.ToColor(failoverArchiveBackColor);
        private const string failoverArchiveBackColor = "247,239,197"; // цвет резервного архива в архиве
        public static Color ErrorArchiveBackColor => String2ColorConvertor.ToColor(errorArchiveBackColor);
        private const string errorArchiveBackColor = "248,199,193";// Цвет ошибки архива
        public static Color WarningArchiveBackColor => String2ColorConvertor.ToColor(warningArchiveBackColor);
        private const string warningArchiveBackColor = "249,238,60";// Цвет предупреждения об архиве
        public static Color LightBlueSteelColor => String2ColorConvertor.ToColor(lightBlueSteelColor);
        private const string lightBlueSteelColor = "0,117,122";
        /// <summary>
        /// These properties use the objectTree strings declared earlier. The class mixes
        /// declaration order freely, so search by name when editing a color.
        /// </summary>
        public static Color ObjectTreeInactiveTextColor => String2ColorConvertor.ToColor(objectTreeInactiveTextColor);
        public static Color ObjectTreeActiveTextColor => String2ColorConvertor.ToColor(objectTreeActiveTextColor);
        /// <summary>
        /// Their backing strings, mainToolsHeaderTextColor and utilityToolsHeaderTextColor, are
        /// declared a little further down.
        /// </summary>
        public static Color MainToolsHeaderTextColor => String2ColorConvertor.ToColor(mainToolsHeaderTextColor);
        public static Color UtilityToolsHeaderTextColor => String2ColorConvertor.ToColor(utilityToolsHeaderTextColor);
        public static Color ArchiveTimelineSelectionColor => String2ColorConvertor.ToColor(archiveTimelineSelectionColor);
        /// <summary>
        /// It is another four-field string, like archiveHorizontalTimelineSelectionColor and the
        /// freeze and selected border colors.
        /// </summary>
        private const string archiveTimelineSelectionColor = "120,100,100,100";
        public static Color ArchiveHorizontalTimelineSelectionColor => String2ColorConvertor.ToColor(archiveHorizontalTimelineSelectionColor);
        private const string archiveHorizontalTimelineSelectionColor = "61,0,157,255";
        public static Color ArchiveCalendarTitleBackColor => String2ColorConvertor.ToColor(archiveCalendarTitleBackColor);
        private const string archiveCalendarTitleBackColor = "28,173,173";
        public static Color ArchiveCalendarAmPmLableTextColor => String2ColorConvertor.ToColor(archiveCalendarAmPmLableTextColor);
        private const string archiveCalendarAmPmLableTextColor = "29,158,249";
        public static Color ArchiveTimelineTimeTextColor => String2ColorConvertor.ToColor(archiveTimelineTimeTextColor);
        private const string archiveTimelineTimeTextColor = "Black";
        public static Color ArchiveTimelineCursorColor => String2ColorConvertor.ToColor(archiveTimelineCursorColor);
        private const string archiveTimelineCursorColor = "White";
        private const string mainToolsHeaderTextColor = "Black";
        private const string utilityToolsHeaderTextColor = "Black";
        /// <summary>
        /// It uses topSystemInfoTextColor, declared with the object tree strings above.
        /// </summary>
        public static Color TopSystemInfoTextColor => String2ColorConvertor.ToColor(topSystemInfoTextColor);
        private const string verticalArchiveTimeScaleTimePointsColor = "Black";
        public static Color VerticalArchiveTimeScaleTimePointsColor => String2ColorConvertor.ToColor(verticalArchiveTimeScaleTimePointsColor);
        public static Color HorizontalTimelineTrackingBeginTimeTextColor => String2ColorConvertor.ToColor(horizontalTimelineTrackingBeginTimeTextColor);
        private const string horizontalTimelineTrackingBeginTimeTextColor = "20,67,242";
        public static Color HorizontalTimelineBreakTextColor => String2ColorConvertor.ToColor(horizontalTimelineBreakTextColor);
        private const string horizontalTimelineBreakTextColor = "242,67,20";
        public static Color HorizontalTimeLineArchiveReplicasTextColor => String2ColorConvertor.ToColor(horizontalTimeLineArchiveReplicasTextColor);
        private const string horizontalTimeLineArchiveReplicasTextColor = "Black";
        /// <summary>
        /// From here to the end of the color block, every string is three comma-separated numbers,
        /// with no names, hex strings or four-field forms.
        /// </summary>
        public static Color ButtonsBackColor => String2ColorConvertor.ToColor(buttonsBackColor);
        private const string buttonsBackColor = "235,235,235";
        public static Color ButtonsTextColor => String2ColorConvertor.ToColor(buttonsTextColor);
        private const string buttonsTextColor = "0,0,0";
        public static Color ButtonsPressedTextColor => String2ColorConvertor.ToColor(buttonsPressedTextColor);
        private const string buttonsPressedTextColor = "255,255,255";
        public static Color LinkLabelTextColor => String2ColorConvertor.ToColor(linkLabelTextColor);
        private const string linkLabelTextColor = "0,0,255";
        public static Color ActiveLinkLabelColor => String2ColorConvertor.ToColor(activeLinkLabelColor);
        private const string activeLinkLabelColor = "255,0,0";
        public static Color DisabledLinkLabelColor => String2ColorConvertor.ToColor(disabledLinkLabelColor);
        private const string disabledLinkLabelColor = "133,133,133";
        public static Color VisitedLinkLabelTextColor => String2ColorConvertor.ToColor(visitedLinkLabelTextColor);
        private const string visitedLinkLabelTextColor = "128,0,128";
        public static Color ButtonsEnableBorderColor => String2ColorConvertor.ToColor(buttonsEnableBorderColor);
        private const string buttonsEnableBorderColor = "173,173,173";
        public static Color ButtonsDisableBackColor => String2ColorConvertor.ToColor(buttonsDisableBackColor);
        private const string buttonsDisableBackColor = "204,204,204";
        public static Color ButtonsDisableTextColor => String2ColorConvertor.ToColor(buttonsDisableTextColor);
        private const string buttonsDisableTextColor = "62,62,68";
        public static Color BorderButtonsDisableTextColor => String2ColorConvertor.ToColor(borderButtonsDisableTextColor);
        private const string borderButtonsDisableTextColor = "211,211,211";
        public static Color ButtonsDisableBorderColor => String2ColorConvertor.ToColor(buttonsDisableBorderColor);
        private const string buttonsDisableBorderColor = "191,191,191";
        public static Color ButtonsEnableHoveredBackColor => String2ColorConvertor.ToColor(buttonsEnableHoveredBackColor);
        private const string buttonsEnableHoveredBackColor = "229,241,251";
        public static Color TabControlSelectedTabBackColor => String2ColorConvertor.ToColor(tabControlSelectedTabBackColor);
        private const string tabControlSelectedTabBackColor = "255,255,255";
        public static Color TabControlSelectedTabTextColor => String2ColorConvertor.ToColor(tabControlSelectedTabTextColor);
        private const string tabControlSelectedTabTextColor = "0,0,0";
        public static Color TabControlDeselectedTabBackColor => String2ColorConvertor.ToColor(tabControlDeselectedTabBackColor);
        private const string tabControlDeselectedTabBackColor = "240,240,240";
        public static Color TabControlDeselectedTabTextColor => String2ColorConvertor.ToColor(tabControlDeselectedTabTextColor);
        private const string tabControlDeselectedTabTextColor = "0,0,0";
        /// <summary>
        /// The same string also backs TreeViewBackColor, SplitContainerBackColor and
        /// BorderButtonsDisableTextColor, each as its own constant, so keeping them matched after
        /// an edit means changing all four.
        /// </summary>
        public static Color GridPrimaryBackColor => String2ColorConvertor.ToColor(gridPrimaryBackColor);
        private const string gridPrimaryBackColor = "211,211,211";
        public static Color GridPrimaryTextColor => String2ColorConvertor.ToColor(gridPrimaryTextColor);
        private const string gridPrimaryTextColor = "0,0,0";
        public static Color GridHelpTextColor => String2ColorConvertor.ToColor(gridHelpTextColor);
        private const string gridHelpTextColor = "0,0,0";
        /// <summary>
        /// Six property grid strings are grouped here; their public properties follow at
        /// PropertyGridSelectedItemWithFocusBackColor onward, after the table search colors.
        /// </summary>
        private const string propertyGridSelectedItemWithFocusBackColor = "0,120,215";
        private const string propertyGridSelectedItemWithFocusForeColor = "255,255,255";
        private const string propertyGridLineColor = "244,247,252";
        private const string propertyGridCategoryTextColor = "0,0,0";
        private const string propertyGridSplitterColor = "192,192,192";
        private const string propertyGridHelpTextBackColor = "232,228,236";
        /// <summary>
        /// In the DataGridView colors, the selection back and text pair has the same strings as the
        /// table search row selection pair below, again as separate constants.
        /// </summary>
        public static Color DgvSelectionBackColor => String2ColorConvertor.ToColor(dgvSelectionBackColor);
        private const string dgvSelectionBackColor = "128,128,128";
        public static Color DgvSelectionTextColor => String2ColorConvertor.ToColor(dgvSelectionTextColor);
        private const string dgvSelectionTextColor = "255,255,255";
        public static Color DgvTableLineColor => String2ColorConvertor.ToColor(dgvTableLineColor);
        private const string dgvTableLineColor = "160,160,160";
        public static Color DgvHeaderBackColor => String2ColorConvertor.ToColor(dgvHeaderBackColor);
        private const string dgvHeaderBackColor = "255,255,255";
        public static Color DgvHeaderTextColor => String2ColorConvertor.ToColor(dgvHeaderTextColor);
        private const string dgvHeaderTextColor = "0,0,0";
        /// <summary>
        /// Each table search event log color is its own property, so a caller that builds a row
        /// style does one conversion per property it reads.
        /// </summary>
        public static Color TableSearchEventLogLineColor => String2ColorConvertor.ToColor(tableSearchEventLogLineColor);
        private const string tableSearchEventLogLineColor = "255,255,255";
        public static Color TableSearchGridEventLogBackColor => String2ColorConvertor.ToColor(tableSearchGridEventLogBackColor);
        private const string tableSearchGridEventLogBackColor = "160,160,160";
        public static Color TableSearchEventLogBackColor => String2ColorConvertor.ToColor(tableSearchEventLogBackColor);
        private const string tableSearchEventLogBackColor = "227,227,227";
        public static Color TableSearchEventLogTextColor => String2ColorConvertor.ToColor(tableSearchEventLogTextColor);
        private const string tableSearchEventLogTextColor = "0,0,0";
        public static Color TableSearchEventLogHeaderBackColor => String2ColorConvertor.ToColor(tableSearchEventLogHeaderBackColor);
        private const string tableSearchEventLogHeaderBackColor = "255,255,255";
        public static Color TableSearchEventLogHeaderTextColor => String2ColorConvertor.ToColor(tableSearchEventLogHeaderTextColor);
        private const string tableSearchEventLogHeaderTextColor = "0,0,0";
        public static Color TableSearchEventRowSelectionBackColor => String2ColorConvertor.ToColor(tableSearchEventRowSelectionBackColor);
        private const string tableSearchEventRowSelectionBackColor = "128,128,128";
        public static Color TableSearchEventRowSelectionTextColor => String2ColorConvertor.ToColor(tableSearchEventRowSelectionTextColor);
        private const string tableSearchEventRowSelectionTextColor = "255,255,255";
        /// <summary>
        /// These are the public properties for the property grid strings declared further up.
        /// </summary>
        public static Color PropertyGridSelectedItemWithFocusBackColor => String2ColorConvertor.ToColor(propertyGridSelectedItemWithFocusBackColor);
        public static Color PropertyGridSelectedItemWithFocusForeColor => String2ColorConvertor.ToColor(propertyGridSelectedItemWithFocusForeColor);
        public static Color PropertyGridLineColor => String2ColorConvertor.ToColor(propertyGridLineColor);
        public static Color PropertyGridCategoryTextColor => String2ColorConvertor.ToColor(propertyGridCategoryTextColor);
        public static Color PropertyGridSplitterColor => String2ColorConvertor.ToColor(propertyGridSplitterColor);
        public static Color PropertyGridHelpTextBackColor => String2ColorConvertor.ToColor(propertyGridHelpTextBackColor);
        public static Color TreeViewBackColor => String2ColorConvertor.ToColor(treeViewBackColor);
        private const string treeViewBackColor = "211,211,211";
        public static Color TreeViewActiveTextColor => String2ColorConvertor.ToColor(treeViewActiveTextColor);
        private const string treeViewActiveTextColor = "0,0,0";
        public static Color TreeViewInactiveTextColor => String2ColorConvertor.ToColor(treeViewInactiveTextColor);
        private const string treeViewInactiveTextColor = "128,128,128";
        /// <summary>
        /// It is the same string as propertyGridHelpTextBackColor, held separately.
        /// </summary>
        public static Color ListBoxBackColor => String2ColorConvertor.ToColor(listBoxBackColor);
        private const string listBoxBackColor = "232,228,236";
        public static Color ListBoxTextColor => String2ColorConvertor.ToColor(listBoxTextColor);
        private const string listBoxTextColor = "0,0,0";
        public static Color SplitContainerBackColor => String2ColorConvertor.ToColor(splitContainerBackColor);
        private const string splitContainerBackColor = "211,211,211";
        /// <summary>
        /// It is the same string as readyArchiveBackColor above but a separate constant, so editing
        /// one leaves the other unchanged.
        /// </summary>
        public static Color UsedArchiveDomesticVolumeReadyBackColor => String2ColorConvertor.ToColor(usedArchiveDomesticVolumeReadyBackColor);
        private const string usedArchiveDomesticVolumeReadyBackColor = "190,243,187";
        public static Color CameraToArchiveBindingsTextColor => String2ColorConvertor.ToColor(cameraToArchiveBindingsTextColor);
        private const string cameraToArchiveBindingsTextColor = "0,0,0";
        /// <summary>
        /// It is the same string as failoverArchiveBackColor, also kept as a separate constant.
        /// </summary>
        public static Color AllRecordSettingsPanelBackColor => String2ColorConvertor.ToColor(allRecordSettingsPanelBackColor);
        private const string allRecordSettingsPanelBackColor = "247,239,197";

        /// <summary>
        /// These colors are defined whether or not EnableCustomScrollBar is set; that flag is false
        /// in this build.
        /// </summary>
        public static Color CustomScrollBarBorderColor => String2ColorConvertor.ToColor(customScrollBarBorderColor);
        private const string customScrollBarBorderColor = "0,0,0";
        public static Color CustomScrollBarBackColor => String2ColorConvertor.ToColor(customScrollBarBackColor);
        private const string customScrollBarBackColor = "240,240,240";
        public static Color CustomScrollBarThumbColor => String2ColorConvertor.ToColor(customScrollBarThumbColor);
        private const string customScrollBarThumbColor = "205,205,205";

        /// <summary>
        /// Флаг, включающий стили ОС в DataGridView
        /// </summary>
        public const bool GridEnableHeadersVisualStyles = true;

        /// <summary>
        /// Флаг, включающий стили ОС на кнопках
        /// </summary>
        public const bool ButtonsEnableVisualStyles = true;

        /// <summary>
        /// It is off in this build. As a const, callers that branch on it have that branch fixed
        /// when they are compiled.
        /// </summary>
        public const bool UseSkiaTextRendering = false;

        // The paddings 053's PanelWithHeader lays its header and frame out with, in pixels.
        public const int OnePixel = 1;
        /// <summary>
        /// These constants hold the counts their names state, so a different value here would make
        /// the name misleading. Like the rest, they are inlined into callers at compile time.
        /// </summary>
        public const int TwoPixels = 2;
        public const int FivePixels = 5;
    }
}
