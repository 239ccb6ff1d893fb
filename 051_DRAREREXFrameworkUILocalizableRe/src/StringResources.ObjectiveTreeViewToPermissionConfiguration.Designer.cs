namespace DRAREREX.Framework.UI.LocalizableResources {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public partial class StringResources {        
        
        /// <summary>
        ///   Looks up a localized string similar to Next search.
        /// </summary>
        public static string ObjectiveTreeViewWithSearch_NextSearch_ToolTipTitle {
            get {
                return ResourceManager.GetString("ObjectiveTreeViewWithSearch_NextSearch_ToolTipTitle", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to of.
        /// </summary>
        public static string ObjectiveTreeViewWithSearch_Of {
            get {
                return ResourceManager.GetString("ObjectiveTreeViewWithSearch_Of", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Previous search.
        /// </summary>
        public static string ObjectiveTreeViewWithSearch_PreviousSearch_ToolTipTitle {
            get {
                return ResourceManager.GetString("ObjectiveTreeViewWithSearch_PreviousSearch_ToolTipTitle", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Objects tree.
        /// </summary>
        public static string ObjectsTree {
            get {
                return ResourceManager.GetString("ObjectsTree", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Camera.
        /// </summary>
        public static string ObjectTreePanel_CamerasNode {
            get {
                return ResourceManager.GetString("ObjectTreePanel_CamerasNode", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &lt;&lt;-- Click on &quot;Object tree&quot; to go to Layout mode.
        /// </summary>
        public static string ObjectTreePanel_OpenLayoutMode {
            get {
                return ResourceManager.GetString("ObjectTreePanel_OpenLayoutMode", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show with Layout.
        /// </summary>
        public static string ObjectTreePanel_PinButtonToolTip {
            get {
                return ResourceManager.GetString("ObjectTreePanel_PinButtonToolTip", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Selected devices.
        /// </summary>
        public static string ObjectTreePanel_SelectedCamerasNode {
            get {
                return ResourceManager.GetString("ObjectTreePanel_SelectedCamerasNode", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You can switch between the following layout modes by clicking on the &quot;buttons&quot; at the bottom.
        /// </summary>
        public static string ObjectTreePanel_ThumbnailView_Tooltip_Text {
            get {
                return ResourceManager.GetString("ObjectTreePanel_ThumbnailView_Tooltip_Text", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Thumbnail View Mode.
        /// </summary>
        public static string ObjectTreePanel_ThumbnailView_Tooltip_Title {
            get {
                return ResourceManager.GetString("ObjectTreePanel_ThumbnailView_Tooltip_Title", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You can switch between the following layout modes by clicking on the &quot;buttons&quot; at the bottom. By clicking on &quot;Object tree&quot; you will go back to the tree layout mode.
        /// </summary>
        public static string ObjectTreePanel_TreeView_Tooltip_Text {
            get {
                return ResourceManager.GetString("ObjectTreePanel_TreeView_Tooltip_Text", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tree View Mode.
        /// </summary>
        public static string ObjectTreePanel_TreeView_Tooltip_Title {
            get {
                return ResourceManager.GetString("ObjectTreePanel_TreeView_Tooltip_Title", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show as a window.
        /// </summary>
        public static string ObjectTreePanel_UnPinButtonToolTip {
            get {
                return ResourceManager.GetString("ObjectTreePanel_UnPinButtonToolTip", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ACFA.
        /// </summary>
        public static string ObjectTreeTabPanel_AcfaComponents {
            get {
                return ResourceManager.GetString("ObjectTreeTabPanel_AcfaComponents", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Servers.
        /// </summary>
        public static string ObjectTreeTabPanel_Servers {
            get {
                return ResourceManager.GetString("ObjectTreeTabPanel_Servers", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete.
        /// </summary>
        public static string ObjectTreeView_Delete {
            get {
                return ResourceManager.GetString("ObjectTreeView_Delete", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Move to bottom.
        /// </summary>
        public static string ObjectTreeView_MoveToBottom {
            get {
                return ResourceManager.GetString("ObjectTreeView_MoveToBottom", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Move to top.
        /// </summary>
        public static string ObjectTreeView_MoveToTop {
            get {
                return ResourceManager.GetString("ObjectTreeView_MoveToTop", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rename.
        /// </summary>
        public static string ObjectTreeView_Rename {
            get {
                return ResourceManager.GetString("ObjectTreeView_Rename", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Car.
        /// </summary>
        public static string ObjectTypeParameterController_CarTitle {
            get {
                return ResourceManager.GetString("ObjectTypeParameterController_CarTitle", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Group.
        /// </summary>
        public static string ObjectTypeParameterController_GroupTitle {
            get {
                return ResourceManager.GetString("ObjectTypeParameterController_GroupTitle", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Man.
        /// </summary>
        public static string ObjectTypeParameterController_ManTitle {
            get {
                return ResourceManager.GetString("ObjectTypeParameterController_ManTitle", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to PTZ.
        /// </summary>
        public static string OpenPTZPanel {
            get {
                return ResourceManager.GetString("OpenPTZPanel", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Timeline.
        /// </summary>
        public static string OpenTimelinePanel {
            get {
                return ResourceManager.GetString("OpenTimelinePanel", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Application is already running..
        /// </summary>
        public static string OtherInstanceRun {
            get {
                return ResourceManager.GetString("OtherInstanceRun", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Application is already running with other parameters..
        /// </summary>
        public static string OtherInstanceWithParameterRun {
            get {
                return ResourceManager.GetString("OtherInstanceWithParameterRun", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Updating in progress, please wait..
        /// </summary>
        public static string PackageInstaller_UpdatingInProgress {
            get {
                return ResourceManager.GetString("PackageInstaller_UpdatingInProgress", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Alarm panel.
        /// </summary>
        public static string PanelSelectorView_AlarmPanel_Name {
            get {
                return ResourceManager.GetString("PanelSelectorView_AlarmPanel_Name", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Choose &apos;Alarm&apos; panel if you want see list of alarms..
        /// </summary>
        public static string PanelSelectorView_AlarmPanel_ToolTipTitle {
            get {
                return ResourceManager.GetString("PanelSelectorView_AlarmPanel_ToolTipTitle", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Statistic.
        /// </summary>
        public static string PanelSelectorView_CounterPanel_Name {
            get {
                return ResourceManager.GetString("PanelSelectorView_CounterPanel_Name", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Choose &apos;Statistic&apos; panel if you want get statistic.
        /// </summary>
        public static string PanelSelectorView_CounterPanel_ToolTipTitle {
            get {
                return ResourceManager.GetString("PanelSelectorView_CounterPanel_ToolTipTitle", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Equipment.
        /// </summary>
        public static string PanelSelectorView_EquipmentPanel_Name {
            get {
                return ResourceManager.GetString("PanelSelectorView_EquipmentPanel_Name", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Choose &quot;Equipment&quot; panel if you want to manage capture devices.
        /// </summary>
        public static string PanelSelectorView_EquipmentPanel_ToolTipTitle {
            get {
                return ResourceManager.GetString("PanelSelectorView_EquipmentPanel_ToolTipTitle", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Events.
        /// </summary>
        public static string PanelSelectorView_EventPanel_Name {
            get {
                return ResourceManager.GetString("PanelSelectorView_EventPanel_Name", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Choose &quot;Events&quot; panel to get messages about selected event. You need select Server or Camera in the devices tree..
        /// </summary>
        public static string PanelSelectorView_EventPanel_ToolTipTitle {
            get {
                return ResourceManager.GetString("PanelSelectorView_EventPanel_ToolTipTitle", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Message panel.
        /// </summary>
        public static string PanelSelectorView_MessagePanel_Name {
            get {
                return ResourceManager.GetString("PanelSelectorView_MessagePanel_Name", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Choose &apos;Message&apos; panel to get messages about all devices or selected device..
        /// </summary>
        public static string PanelSelectorView_MessagePanel_ToolTipTitle {
            get {
                return ResourceManager.GetString("PanelSelectorView_MessagePanel_ToolTipTitle", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Status panel.
        /// </summary>
        public static string PanelSelectorView_StatusPanel_Name {
            get {
                return ResourceManager.GetString("PanelSelectorView_StatusPanel_Name", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Choose &apos;Status&apos; panel if you want see statuses of devices.
        /// </summary>
        public static string PanelSelectorView_StatusPanel_ToolTipTitle {
            get {
                return ResourceManager.GetString("PanelSelectorView_StatusPanel_ToolTipTitle", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Webview panel.
        /// </summary>
        public static string PanelSelectorView_WebPanel_Name {
            get {
                return ResourceManager.GetString("PanelSelectorView_WebPanel_Name", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Choose &apos;Web&apos; panel if you want to see selected web page.
        /// </summary>
        public static string PanelSelectorView_WebPanel_ToolTipTitle {
            get {
                return ResourceManager.GetString("PanelSelectorView_WebPanel_ToolTipTitle", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ceiling.
        /// </summary>
        public static string Panomorph_CameraPosition_Ceiling {
            get {
                return ResourceManager.GetString("Panomorph_CameraPosition_Ceiling", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ground.
        /// </summary>
        public static string Panomorph_CameraPosition_Ground {
            get {
                return ResourceManager.GetString("Panomorph_CameraPosition_Ground", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wall.
        /// </summary>
        public static string Panomorph_CameraPosition_Wall {
            get {
                return ResourceManager.GetString("Panomorph_CameraPosition_Wall", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Perimeter.
        /// </summary>
        public static string Panomorph_ViewType_Perimeter {
            get {
                return ResourceManager.GetString("Panomorph_ViewType_Perimeter", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to PTZ.
        /// </summary>
        public static string Panomorph_ViewType_PTZ {
            get {
                return ResourceManager.GetString("Panomorph_ViewType_PTZ", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Behavioral analytics.
        /// </summary>
        public static string ParameterView_ActionParameter {
            get {
                return ResourceManager.GetString("ParameterView_ActionParameter", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Age.
        /// </summary>
        public static string ParameterView_AgeParameter {
            get {
                return ResourceManager.GetString("ParameterView_AgeParameter", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Age span.
        /// </summary>
        public static string ParameterView_AgeSpanParameter {
            get {
                return ResourceManager.GetString("ParameterView_AgeSpanParameter", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Clothes.
        /// </summary>
        public static string ParameterView_ClothesParameter {
            get {
                return ResourceManager.GetString("ParameterView_ClothesParameter", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Color range.
        /// </summary>
        public static string ParameterView_ColorRangeParameter {
            get {
                return ResourceManager.GetString("ParameterView_ColorRangeParameter", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This is a range of colors indicating not just the specific color of the plate, but also the range of possible colors..
        /// </summary>
        public static string ParameterView_ColorRangeParameter_ToolTipText {
            get {
                return ResourceManager.GetString("ParameterView_ColorRangeParameter_ToolTipText", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Confidence.
        /// </summary>
        public static string ParameterView_Confidence {
            get {
                return ResourceManager.GetString("ParameterView_Confidence", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Detector.
        /// </summary>
        public static string ParameterView_Detector {
            get {
                return ResourceManager.GetString("ParameterView_Detector", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Detector event.
        /// </summary>
        public static string ParameterView_DetectorEvent {
            get {
                return ResourceManager.GetString("ParameterView_DetectorEvent", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Advanced direction.
        /// </summary>
        public static string ParameterView_DirectionAdvancedParameter {
            get {
                return ResourceManager.GetString("ParameterView_DirectionAdvancedParameter", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Direction.
        /// </summary>
        public static string ParameterView_DirectionParameter {
            get {
                return ResourceManager.GetString("ParameterView_DirectionParameter", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The object moves in the specified direction..
        /// </summary>
        public static string ParameterView_DirectionParameter_ToolTipText {
            get {
                return ResourceManager.GetString("ParameterView_DirectionParameter_ToolTipText", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Minimum object stay time.
        /// </summary>
        public static string ParameterView_DurationParameter {
            get {
                return ResourceManager.GetString("ParameterView_DurationParameter", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The duration of the object stay in the zone is longer than the given time value..
        /// </summary>
        public static string ParameterView_DurationParameter_ToolTipText {
            get {
                return ResourceManager.GetString("ParameterView_DurationParameter_ToolTipText", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enter or exit.
        /// </summary>
        public static string ParameterView_EnterOrExitParameter {
            get {
                return ResourceManager.GetString("ParameterView_EnterOrExitParameter", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The object path direction inside or outside the zone..
        /// </summary>
        public static string ParameterView_EnterOrExitParameter_ToolTipText {
            get {
                return ResourceManager.GetString("ParameterView_EnterOrExitParameter_ToolTipText", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Facial hair.
        /// </summary>
        public static string ParameterView_FacialHairParameter {
            get {
                return ResourceManager.GetString("ParameterView_FacialHairParameter", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Gender.
        /// </summary>
        public static string ParameterView_GenderParameter {
            get {
                return ResourceManager.GetString("ParameterView_GenderParameter", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Glasses.
        /// </summary>
        public static string ParameterView_GlassesParameter {
            get {
                return ResourceManager.GetString("ParameterView_GlassesParameter", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hair color.
        /// </summary>
        public static string ParameterView_HairColorParameter {
            get {
                return ResourceManager.GetString("ParameterView_HairColorParameter", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hair type.
        /// </summary>
        public static string ParameterView_HairTypeParameter {
            get {
                return ResourceManager.GetString("ParameterView_HairTypeParameter", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Headwear.
        /// </summary>
        public static string ParameterView_HeadwearParameter {
            get {
                return ResourceManager.GetString("ParameterView_HeadwearParameter", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Heatmap.
        /// </summary>
        public static string ParameterView_Heatmap {
            get {
                return ResourceManager.GetString("ParameterView_Heatmap", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Maximum common objects in the zone.
        /// </summary>
        public static string ParameterView_MaxObjectCountParameter {
            get {
                return ResourceManager.GetString("ParameterView_MaxObjectCountParameter", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total number of objects in the zone is more than the given number..
        /// </summary>
        public static string ParameterView_MaxObjectCountParameter_ToolTipText {
            get {
                return ResourceManager.GetString("ParameterView_MaxObjectCountParameter_ToolTipText", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Maximum object area.
        /// </summary>
        public static string ParameterView_MaxObjectSizeParameter {
            get {
                return ResourceManager.GetString("ParameterView_MaxObjectSizeParameter", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Size of the object the bounding box from the given value..
        /// </summary>
        public static string ParameterView_MaxObjectSizeParameter_ToolTipText {
            get {
                return ResourceManager.GetString("ParameterView_MaxObjectSizeParameter_ToolTipText", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Maximum object velocity.
        /// </summary>
        public static string ParameterView_MaxObjectVelocityParameter {
            get {
                return ResourceManager.GetString("ParameterView_MaxObjectVelocityParameter", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Object speed is higher than the given value..
        /// </summary>
        public static string ParameterView_MaxObjectVelocityParameter_ToolTipText {
            get {
                return ResourceManager.GetString("ParameterView_MaxObjectVelocityParameter_ToolTipText", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Minimum object area.
        /// </summary>
        public static string ParameterView_MinObjectSizeParameter {
            get {
                return ResourceManager.GetString("ParameterView_MinObjectSizeParameter", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Size of the object to bounding box from the given value..
        /// </summary>
        public static string ParameterView_MinObjectSizeParameter_ToolTipText {
            get {
                return ResourceManager.GetString("ParameterView_MinObjectSizeParameter_ToolTipText", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Minimum object velocity.
        /// </summary>
        public static string ParameterView_MinObjectVelocityParameter {
            get {
                return ResourceManager.GetString("ParameterView_MinObjectVelocityParameter", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Object speed is lower than the given value..
        /// </summary>
        public static string ParameterView_MinObjectVelocityParameter_ToolTipText {
            get {
                return ResourceManager.GetString("ParameterView_MinObjectVelocityParameter_ToolTipText", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Object detection.
        /// </summary>
        public static string ParameterView_ObjectTypeParameter {
            get {
                return ResourceManager.GetString("ParameterView_ObjectTypeParameter", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This function evaluates the type of the object in the zone, to be filtered out..
        /// </summary>
        public static string ParameterView_ObjectTypeParameter_ToolTipText {
            get {
                return ResourceManager.GetString("ParameterView_ObjectTypeParameter_ToolTipText", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Orientation.
        /// </summary>
        public static string ParameterView_OrientationParameter {
            get {
                return ResourceManager.GetString("ParameterView_OrientationParameter", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Plate color.
        /// </summary>
        public static string ParameterView_PlateColorParameter {
            get {
                return ResourceManager.GetString("ParameterView_PlateColorParameter", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tampering type.
        /// </summary>
        public static string ParameterView_TamperingType {
            get {
                return ResourceManager.GetString("ParameterView_TamperingType", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Text.
        /// </summary>
        public static string ParameterView_TextQuery {
            get {
                return ResourceManager.GetString("ParameterView_TextQuery", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data source.
        /// </summary>
        public static string ParameterView_VmdaSource {
            get {
                return ResourceManager.GetString("ParameterView_VmdaSource", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Detectors which will be used when processing client requests, may use when archive does not contain meta, or as a fallback if archive query failed..
        /// </summary>
        public static string ParameterView_VmdaSource_ToolTipTitle {
            get {
                return ResourceManager.GetString("ParameterView_VmdaSource_ToolTipTitle", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Age.
        /// </summary>
        public static string PARSearchRuleView_Age {
            get {
                return ResourceManager.GetString("PARSearchRuleView_Age", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Clothes.
        /// </summary>
        public static string PARSearchRuleView_Clothes {
            get {
                return ResourceManager.GetString("PARSearchRuleView_Clothes", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Orientation.
        /// </summary>
        public static string PARSearchRuleView_Orientation {
            get {
                return ResourceManager.GetString("PARSearchRuleView_Orientation", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Current password:.
        /// </summary>
        public static string PasswordEditorControl_CurrentPasswordLabelText {
            get {
                return ResourceManager.GetString("PasswordEditorControl_CurrentPasswordLabelText", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Confirm new password:.
        /// </summary>
        public static string PasswordEditorControl_UserPasswordConfirmationLabelText {
            get {
                return ResourceManager.GetString("PasswordEditorControl_UserPasswordConfirmationLabelText", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Set the new password.
        /// </summary>
        public static string PasswordEditorControl_UserPasswordGroupBoxText {
            get {
                return ResourceManager.GetString("PasswordEditorControl_UserPasswordGroupBoxText", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New password:.
        /// </summary>
        public static string PasswordEditorControl_UserPasswordLabelText {
            get {
                return ResourceManager.GetString("PasswordEditorControl_UserPasswordLabelText", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Account blocking policy.
        /// </summary>
        public static string PasswordPolicyEditor_AccountBlockingPolicyCaption {
            get {
                return ResourceManager.GetString("PasswordPolicyEditor_AccountBlockingPolicyCaption", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Lockout duration after exceeding the maximum failed sign-in attempts (seconds):.
        /// </summary>
        public static string PasswordPolicyEditor_AccountLockoutDurationDesciptionLabel {
            get {
                return ResourceManager.GetString("PasswordPolicyEditor_AccountLockoutDurationDesciptionLabel", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Account lockout duration:.
        /// </summary>
        public static string PasswordPolicyEditor_AccountLockoutDurationLabel {
            get {
                return ResourceManager.GetString("PasswordPolicyEditor_AccountLockoutDurationLabel", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Allow remember me.
        /// </summary>
        public static string PasswordPolicyEditor_AllowRememberMe {
            get {
                return ResourceManager.GetString("PasswordPolicyEditor_AllowRememberMe", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Password policy.
        /// </summary>
        public static string PasswordPolicyEditor_Caption {
            get {
                return ResourceManager.GetString("PasswordPolicyEditor_Caption", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IP&apos;s that are allowed to sign in.
        /// </summary>
        public static string PasswordPolicyEditor_IpFiltersCaption {
            get {
                return ResourceManager.GetString("PasswordPolicyEditor_IpFiltersCaption", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Number of unsuccessful sign-in attempts before blocking the account:.
        /// </summary>
        public static string PasswordPolicyEditor_MaxFailedLogonAttemptsDesciptionLabel {
            get {
                return ResourceManager.GetString("PasswordPolicyEditor_MaxFailedLogonAttemptsDesciptionLabel", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Max failed Logon attempts:.
        /// </summary>
        public static string PasswordPolicyEditor_MaxFailedLogonAttemptsLabel {
            get {
                return ResourceManager.GetString("PasswordPolicyEditor_MaxFailedLogonAttemptsLabel", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Password lifetime measured in days:.
        /// </summary>
        public static string PasswordPolicyEditor_MaxPasswordAgeDesciptionLabel {
            get {
                return ResourceManager.GetString("PasswordPolicyEditor_MaxPasswordAgeDesciptionLabel", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Maximum password age:.
        /// </summary>
        public static string PasswordPolicyEditor_MaxPasswordAgeLabel {
            get {
                return ResourceManager.GetString("PasswordPolicyEditor_MaxPasswordAgeLabel", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Minimum password length (number of characters):.
        /// </summary>
        public static string PasswordPolicyEditor_MinPaswordLengthDesciptionLabel {
            get {
                return ResourceManager.GetString("PasswordPolicyEditor_MinPaswordLengthDesciptionLabel", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Minimum password length:.
        /// </summary>
        public static string PasswordPolicyEditor_MinPaswordLengthLabel {
            get {
                return ResourceManager.GetString("PasswordPolicyEditor_MinPaswordLengthLabel", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Allow multiple sessions.
        /// </summary>
        public static string PasswordPolicyEditor_MultipleSessions {
            get {
                return ResourceManager.GetString("PasswordPolicyEditor_MultipleSessions", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The changings are not applicable until the end of the session. Apply changings and log in again..
        /// </summary>
        public static string PasswordPolicyEditor_MultipleSessionsWarning {
            get {
                return ResourceManager.GetString("PasswordPolicyEditor_MultipleSessionsWarning", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The password must not include the entire user name or any three consecutive characters of the user name.
        /// </summary>
        public static string PasswordPolicyEditor_PasswordAndUserNameMustMeetComplixityRequirements {
            get {
                return ResourceManager.GetString("PasswordPolicyEditor_PasswordAndUserNameMustMeetComplixityRequirements", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The password must include upper-case, lower-case, a number, &apos;special&apos; symbol from &quot;.,@;!?()_-:*`~#%&amp;+=&gt;&lt;$^{}[]/\&quot; and doesn&apos;t include the entire user name or any three consecutive characters of the user name..
        /// </summary>
        public static string PasswordPolicyEditor_PasswordComplixityRequirement {
            get {
                return ResourceManager.GetString("PasswordPolicyEditor_PasswordComplixityRequirement", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Number of unique passwords, which were used by user:.
        /// </summary>
        public static string PasswordPolicyEditor_PasswordHistoryCountDesciptionLabel {
            get {
                return ResourceManager.GetString("PasswordPolicyEditor_PasswordHistoryCountDesciptionLabel", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remember password history:.
        /// </summary>
        public static string PasswordPolicyEditor_PasswordHistoryCountLabel {
            get {
                return ResourceManager.GetString("PasswordPolicyEditor_PasswordHistoryCountLabel", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Password must meet complexity requirements.
        /// </summary>
        public static string PasswordPolicyEditor_PasswordMustMeetComplixityRequirements {
            get {
                return ResourceManager.GetString("PasswordPolicyEditor_PasswordMustMeetComplixityRequirements", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Password must not meet complexity requirements.
        /// </summary>
        public static string PasswordPolicyEditor_PasswordMustMeetComplixityRequirementsDisabled {
            get {
                return ResourceManager.GetString("PasswordPolicyEditor_PasswordMustMeetComplixityRequirementsDisabled", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Password policy.
        /// </summary>
        public static string PasswordPolicyEditor_PasswordPolicyCaption {
            get {
                return ResourceManager.GetString("PasswordPolicyEditor_PasswordPolicyCaption", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Watermark presets.
        /// </summary>
        public static string PasswordPolicyEditor_WatermarkPresetCaption {
            get {
                return ResourceManager.GetString("PasswordPolicyEditor_WatermarkPresetCaption", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Preset:.
        /// </summary>
        public static string PasswordPolicyEditor_WatermarkPresetLabel {
            get {
                return ResourceManager.GetString("PasswordPolicyEditor_WatermarkPresetLabel", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Preview.
        /// </summary>
        public static string PasswordPolicyEditor_WatermarkPreview {
            get {
                return ResourceManager.GetString("PasswordPolicyEditor_WatermarkPreview", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to %s Camera.
        /// </summary>
        public static string PasswordPolicyEditor_WatermarkPreview_Camera {
            get {
                return ResourceManager.GetString("PasswordPolicyEditor_WatermarkPreview_Camera", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Caption.
        /// </summary>
        public static string PasswordPolicyEditor_WatermarkPreview_Caption {
            get {
                return ResourceManager.GetString("PasswordPolicyEditor_WatermarkPreview_Caption", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hide.
        /// </summary>
        public static string PasswordPolicyEditor_WatermarkPreview_Hide {
            get {
                return ResourceManager.GetString("PasswordPolicyEditor_WatermarkPreview_Hide", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Access denied.
        /// </summary>
        public static string PasswordPolicyEditor_WatermarkPreview_NoAccess {
            get {
                return ResourceManager.GetString("PasswordPolicyEditor_WatermarkPreview_NoAccess", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This object does not support watermark.
        /// </summary>
        public static string PasswordPolicyEditor_WatermarkPreview_NoCamera {
            get {
                return ResourceManager.GetString("PasswordPolicyEditor_WatermarkPreview_NoCamera", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Video stream unavailable.
        /// </summary>
        public static string PasswordPolicyEditor_WatermarkPreview_StreamUnavailable {
            get {
                return ResourceManager.GetString("PasswordPolicyEditor_WatermarkPreview_StreamUnavailable", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Real-time Video.
        /// </summary>
        public static string PasswordPolicyEditor_WatermarkPreview_Video {
            get {
                return ResourceManager.GetString("PasswordPolicyEditor_WatermarkPreview_Video", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Example of watermarks on the camera:.
        /// </summary>
        public static string PasswordPolicyEditor_WatermarkPreviewLabel {
            get {
                return ResourceManager.GetString("PasswordPolicyEditor_WatermarkPreviewLabel", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No Access.
        /// </summary>
        public static string Permission_NoAccess {
            get {
                return ResourceManager.GetString("Permission_NoAccess", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to INHERITED.
        /// </summary>
        public static string PermissionConfigurationDialog_AccessInherited {
            get {
                return ResourceManager.GetString("PermissionConfigurationDialog_AccessInherited", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No access.
        /// </summary>
        public static string PermissionConfigurationDialog_AcfaAccess_Forbid {
            get {
                return ResourceManager.GetString("PermissionConfigurationDialog_AcfaAccess_Forbid", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Viewing.
        /// </summary>
        public static string PermissionConfigurationDialog_AcfaAccess_View {
            get {
                return ResourceManager.GetString("PermissionConfigurationDialog_AcfaAccess_View", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Viewing and managing.
        /// </summary>
        public static string PermissionConfigurationDialog_AcfaAccess_ViewManage {
            get {
                return ResourceManager.GetString("PermissionConfigurationDialog_AcfaAccess_ViewManage", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Viewing and managing and configuring.
        /// </summary>
        public static string PermissionConfigurationDialog_AcfaAccess_ViewManageConfigure {
            get {
                return ResourceManager.GetString("PermissionConfigurationDialog_AcfaAccess_ViewManageConfigure", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to    Add Ldap    .
        /// </summary>
        public static string PermissionConfigurationDialog_AddLdapMenuItem_Text {
            get {
                return ResourceManager.GetString("PermissionConfigurationDialog_AddLdapMenuItem_Text", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to    Add Role    .
        /// </summary>
        public static string PermissionConfigurationDialog_AddRoleMenuItem_Text {
            get {
                return ResourceManager.GetString("PermissionConfigurationDialog_AddRoleMenuItem_Text", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to    Add User    .
        /// </summary>
        public static string PermissionConfigurationDialog_AddUserMenuItem_Text {
            get {
                return ResourceManager.GetString("PermissionConfigurationDialog_AddUserMenuItem_Text", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The use of archive favorites.
        /// </summary>
        public static string PermissionConfigurationDialog_ArchiveAccess_FullAccess {
            get {
                return ResourceManager.GetString("PermissionConfigurationDialog_ArchiveAccess_FullAccess", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No Access.
        /// </summary>
        public static string PermissionConfigurationDialog_ArchiveAccess_NoAccess {
            get {
                return ResourceManager.GetString("PermissionConfigurationDialog_ArchiveAccess_NoAccess", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Viewing channel.
        /// </summary>
        public static string PermissionConfigurationDialog_CameraAccess_Archive {
            get {
                return ResourceManager.GetString("PermissionConfigurationDialog_CameraAccess_Archive", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Full access.
        /// </summary>
        public static string PermissionConfigurationDialog_CameraAccess_FullAccess {
            get {
                return ResourceManager.GetString("PermissionConfigurationDialog_CameraAccess_FullAccess", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Viewing channel in &quot;Monitoring&quot;, PTZ management.
        /// </summary>
        public static string PermissionConfigurationDialog_CameraAccess_Monitoring {
            get {
                return ResourceManager.GetString("PermissionConfigurationDialog_CameraAccess_Monitoring", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Viewing, archiving and management using archive moderator&apos;s rights.
        /// </summary>
        public static string PermissionConfigurationDialog_CameraAccess_MonitoringArchiveManage {
            get {
                return ResourceManager.GetString("PermissionConfigurationDialog_CameraAccess_MonitoringArchiveManage", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Viewing channel in &quot;Monitoring&quot;, PTZ management and On protected zone.
        /// </summary>
        public static string PermissionConfigurationDialog_CameraAccess_MonitoringOnProtection {
            get {
                return ResourceManager.GetString("PermissionConfigurationDialog_CameraAccess_MonitoringOnProtection", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No rights.
        /// </summary>
        public static string PermissionConfigurationDialog_CameraAccess_NoAccess {
            get {
                return ResourceManager.GetString("PermissionConfigurationDialog_CameraAccess_NoAccess", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Viewing, archiving and management using administrator rights.
        /// </summary>
        public static string PermissionConfigurationDialog_CameraAccess_OnlyArchive {
            get {
                return ResourceManager.GetString("PermissionConfigurationDialog_CameraAccess_OnlyArchive", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create new Role.
        /// </summary>
        public static string PermissionConfigurationDialog_CreateRole_ToolTip {
            get {
                return ResourceManager.GetString("PermissionConfigurationDialog_CreateRole_ToolTip", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create new User.
        /// </summary>
        public static string PermissionConfigurationDialog_CreateUser_ToolTip {
            get {
                return ResourceManager.GetString("PermissionConfigurationDialog_CreateUser_ToolTip", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not Assigned.
        /// </summary>
        public static string PermissionConfigurationDialog_HostDevicesAccess_NotSelected {
            get {
                return ResourceManager.GetString("PermissionConfigurationDialog_HostDevicesAccess_NotSelected", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Incorrect type of selected objects.
        /// </summary>
        public static string PermissionConfigurationDialog_IncorrectTypeOfSelectedObject {
            get {
                return ResourceManager.GetString("PermissionConfigurationDialog_IncorrectTypeOfSelectedObject", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This Ldap group name is already exists.
        /// </summary>
        public static string PermissionConfigurationDialog_LdapConflictMessage {
            get {
                return ResourceManager.GetString("PermissionConfigurationDialog_LdapConflictMessage", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ldap Users Groups.
        /// </summary>
        public static string PermissionConfigurationDialog_LdapGroupNodeValue {
            get {
                return ResourceManager.GetString("PermissionConfigurationDialog_LdapGroupNodeValue", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ldap Users.
        /// </summary>
        public static string PermissionConfigurationDialog_LdapNodeValue {
            get {
                return ResourceManager.GetString("PermissionConfigurationDialog_LdapNodeValue", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Recording to voice record parameters by administrator.
        /// </summary>
        public static string PermissionConfigurationDialog_MicrophoneAccess_FullAccess {
            get {
                return ResourceManager.GetString("PermissionConfigurationDialog_MicrophoneAccess_FullAccess", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Recording in Monitoring mode.
        /// </summary>
        public static string PermissionConfigurationDialog_MicrophoneAccess_Monitoring {
            get {
                return ResourceManager.GetString("PermissionConfigurationDialog_MicrophoneAccess_Monitoring", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No recordings.
        /// </summary>
        public static string PermissionConfigurationDialog_MicrophoneAccess_NoAccess {
            get {
                return ResourceManager.GetString("PermissionConfigurationDialog_MicrophoneAccess_NoAccess", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to    Remove Ldap    .
        /// </summary>
        public static string PermissionConfigurationDialog_RemoveLdapMenuItem_Text {
            get {
                return ResourceManager.GetString("PermissionConfigurationDialog_RemoveLdapMenuItem_Text", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to    Remove Role    .
        /// </summary>
        public static string PermissionConfigurationDialog_RemoveRoleMenuItem_Text {
            get {
                return ResourceManager.GetString("PermissionConfigurationDialog_RemoveRoleMenuItem_Text", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to    Remove User    .
        /// </summary>
        public static string PermissionConfigurationDialog_RemoveUserMenuItem_Text {
            get {
                return ResourceManager.GetString("PermissionConfigurationDialog_RemoveUserMenuItem_Text", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Users Roles.
        /// </summary>
        public static string PermissionConfigurationDialog_RoleGroupNodeValue {
            get {
                return ResourceManager.GetString("PermissionConfigurationDialog_RoleGroupNodeValue", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Role Properties.
        /// </summary>
        public static string PermissionConfigurationDialog_RoleProperties {
            get {
                return ResourceManager.GetString("PermissionConfigurationDialog_RoleProperties", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to    Sync Ldap    .
        /// </summary>
        public static string PermissionConfigurationDialog_SyncLdap {
            get {
                return ResourceManager.GetString("PermissionConfigurationDialog_SyncLdap", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Control.
        /// </summary>
        public static string PermissionConfigurationDialog_TelemetryAccess_Control {
            get {
                return ResourceManager.GetString("PermissionConfigurationDialog_TelemetryAccess_Control", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No controller.
        /// </summary>
        public static string PermissionConfigurationDialog_TelemetryAccess_NoAccess {
            get {
                return ResourceManager.GetString("PermissionConfigurationDialog_TelemetryAccess_NoAccess", _resourceCulture);
            }
        }
    }
}
