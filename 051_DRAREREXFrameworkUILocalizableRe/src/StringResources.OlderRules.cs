#pragma warning disable 1591
namespace DRAREREX.Framework.UI.LocalizableResources {

    // Keys the older people-counter rules (133 Counter*RuleView), SMS rule (133 SmsRuleView) and track builder (133
    // UpdateTrackUiCommand) read that no other part of this class declared.
    public partial class StringResources {
        public static string Rules_CounterN {
            get {
                return ResourceManager.GetString("Rules_CounterN", _resourceCulture);
            }
        }

        public static string Rules_Grouping {
            get {
                return ResourceManager.GetString("Rules_Grouping", _resourceCulture);
            }
        }

        public static string Rules_GroupingTag {
            get {
                return ResourceManager.GetString("Rules_GroupingTag", _resourceCulture);
            }
        }

        public static string Rules_CounterAction {
            get {
                return ResourceManager.GetString("Rules_CounterAction", _resourceCulture);
            }
        }

        public static string CounterStart {
            get {
                return ResourceManager.GetString("CounterStart", _resourceCulture);
            }
        }

        public static string CounterStop {
            get {
                return ResourceManager.GetString("CounterStop", _resourceCulture);
            }
        }

        public static string CounterClear {
            get {
                return ResourceManager.GetString("CounterClear", _resourceCulture);
            }
        }

        public static string CounterClearAndStart {
            get {
                return ResourceManager.GetString("CounterClearAndStart", _resourceCulture);
            }
        }

        public static string CounterStopAndClear {
            get {
                return ResourceManager.GetString("CounterStopAndClear", _resourceCulture);
            }
        }

        public static string AutomaticRule_SendSms_ModemNotifierFieldName {
            get {
                return ResourceManager.GetString("AutomaticRule_SendSms_ModemNotifierFieldName", _resourceCulture);
            }
        }

        public static string AutomaticRule_SendSms_PhoneNumber {
            get {
                return ResourceManager.GetString("AutomaticRule_SendSms_PhoneNumber", _resourceCulture);
            }
        }

        public static string AutomaticRule_SendSms_TextFieldName {
            get {
                return ResourceManager.GetString("AutomaticRule_SendSms_TextFieldName", _resourceCulture);
            }
        }

        public static string ArchiveTimeline_Segments_SignalLost_TooltipTitle {
            get {
                return ResourceManager.GetString("ArchiveTimeline_Segments_SignalLost_TooltipTitle", _resourceCulture);
            }
        }

        public static string ArchiveTimeline_Segments_SignalLost_TooltipText {
            get {
                return ResourceManager.GetString("ArchiveTimeline_Segments_SignalLost_TooltipText", _resourceCulture);
            }
        }
    }
}
