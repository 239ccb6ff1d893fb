#pragma warning disable 1591
namespace DRAREREX.Framework.UI.LocalizableResources {

    // Keys the older widgets of 133, 119 and 123 (pickers, zoom, monitor configuration, ...) read that no other part
    // of this class declared.
    public partial class StringResources {
        public static string DateTimePicker_MonthJanuary {
            get {
                return ResourceManager.GetString("DateTimePicker_MonthJanuary", _resourceCulture);
            }
        }

        public static string DateTimePicker_MonthFebruary {
            get {
                return ResourceManager.GetString("DateTimePicker_MonthFebruary", _resourceCulture);
            }
        }

        public static string DateTimePicker_MonthMarch {
            get {
                return ResourceManager.GetString("DateTimePicker_MonthMarch", _resourceCulture);
            }
        }

        public static string DateTimePicker_MonthApril {
            get {
                return ResourceManager.GetString("DateTimePicker_MonthApril", _resourceCulture);
            }
        }

        public static string DateTimePicker_MonthMay {
            get {
                return ResourceManager.GetString("DateTimePicker_MonthMay", _resourceCulture);
            }
        }

        public static string DateTimePicker_MonthJune {
            get {
                return ResourceManager.GetString("DateTimePicker_MonthJune", _resourceCulture);
            }
        }

        public static string DateTimePicker_MonthJuly {
            get {
                return ResourceManager.GetString("DateTimePicker_MonthJuly", _resourceCulture);
            }
        }

        public static string DateTimePicker_MonthAugust {
            get {
                return ResourceManager.GetString("DateTimePicker_MonthAugust", _resourceCulture);
            }
        }

        public static string DateTimePicker_MonthSeptember {
            get {
                return ResourceManager.GetString("DateTimePicker_MonthSeptember", _resourceCulture);
            }
        }

        public static string DateTimePicker_MonthOctober {
            get {
                return ResourceManager.GetString("DateTimePicker_MonthOctober", _resourceCulture);
            }
        }

        public static string DateTimePicker_MonthNovember {
            get {
                return ResourceManager.GetString("DateTimePicker_MonthNovember", _resourceCulture);
            }
        }

        public static string DateTimePicker_MonthDecember {
            get {
                return ResourceManager.GetString("DateTimePicker_MonthDecember", _resourceCulture);
            }
        }

        public static string DigitalZoom_ZoomDefaultButton_ToolTip {
            get {
                return ResourceManager.GetString("DigitalZoom_ZoomDefaultButton_ToolTip", _resourceCulture);
            }
        }

        public static string MonitorConfigurationPanel_MainMonitor_TooltipTitle {
            get {
                return ResourceManager.GetString("MonitorConfigurationPanel_MainMonitor_TooltipTitle", _resourceCulture);
            }
        }

        public static string MonitorConfigurationPanel_ActiveMonitor_TooltipTitle {
            get {
                return ResourceManager.GetString("MonitorConfigurationPanel_ActiveMonitor_TooltipTitle", _resourceCulture);
            }
        }

        public static string MonitorConfigurationPanel_InactiveMonitor_TooltipTitle {
            get {
                return ResourceManager.GetString("MonitorConfigurationPanel_InactiveMonitor_TooltipTitle", _resourceCulture);
            }
        }

        public static string MonitorConfigurationPanel_EmptyMonitor_TooltipTitle {
            get {
                return ResourceManager.GetString("MonitorConfigurationPanel_EmptyMonitor_TooltipTitle", _resourceCulture);
            }
        }

        public static string MonitorConfigurationPanel_CloseMonitorButton_TooltipTitle {
            get {
                return ResourceManager.GetString("MonitorConfigurationPanel_CloseMonitorButton_TooltipTitle", _resourceCulture);
            }
        }

        public static string VisualSelector_MarkerOpen {
            get {
                return ResourceManager.GetString("VisualSelector_MarkerOpen", _resourceCulture);
            }
        }
    }
}
