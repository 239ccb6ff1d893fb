/*
 * Turns vehicle recognition values from detector events into display text. Speed becomes a
 * rounded-up number with a unit. Color, class and plate type go through the shared
 * enum-to-localized-string helper. Purpose, headlights and direction are mapped case by case to
 * string resources, and any value without a matching case falls back to the enum's own name.
 */
using System;
using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using Norvivio.Bl.Events;

namespace DRAREREX.BusinessLayer.Contracts.LogicalObjects.DetectorEventDetails
{
    public static class EVehicleInfoExtensions
    {
        /// <summary>
        /// Rounds up before the int cast, so 42.1 becomes 43 and 42.0 stays 42; the speed unit
        /// resource follows with no space.
        /// </summary>
        public static string SpeedToLocalizedString(this DetectorEvent.Types.AutoRecognitionResultEx.Types.VehicleSpeed info)
        {
            return $"{(int)Math.Ceiling(info.Value)}{StringResources.Unit_Speed_kmh}";
        }

        public static string ToLocalizedString(this DetectorEvent.Types.AutoRecognitionResultEx.Types.VehicleColor value)
        {
            // The color arrives as a string; text that Enum.TryParse (case-sensitive here) cannot
            // turn into VehicleColorType is shown as ColorUnknown instead of failing.
            return (System.Enum.TryParse(value.Value, out VehicleColorType color) ? color : VehicleColorType.ColorUnknown).ToLocalizedString();
        }

        public static string ToLocalizedString(this VehicleColorType value)
        {
           return value.EnumToLocalizedString();
        }

        public static string ToLocalizedString(this DetectorEvent.Types.AutoRecognitionResult.Types.EVehicleClass value)
        {
            return value.EnumToLocalizedString();
        }

        public static string ToLocalizedString(this DetectorEvent.Types.AutoRecognitionResultEx.Types.EVehiclePurpose value)
        {
            // Unknown shares the generic Undefined text, as in the headlights and direction
            // mappings below; any member not listed prints as its identifier through ToString.
            switch (value)
            {
                case DetectorEvent.Types.AutoRecognitionResultEx.Types.EVehiclePurpose.Unknown:
                    return StringResources.Global_Undefined;
                case DetectorEvent.Types.AutoRecognitionResultEx.Types.EVehiclePurpose.Ambulance:
                    return StringResources.LPRSearchRuleView_VehiclePurposeAmbulance;
                case DetectorEvent.Types.AutoRecognitionResultEx.Types.EVehiclePurpose.FireTrucks:
                    return StringResources.LPRSearchRuleView_VehiclePurposeFireTrucks;
                case DetectorEvent.Types.AutoRecognitionResultEx.Types.EVehiclePurpose.Police:
                    return StringResources.LPRSearchRuleView_VehiclePurposePolice;
                default:
                    return value.ToString();
            }
        }

        public static string ToLocalizedString(this DetectorEvent.Types.AutoRecognitionResult.Types.EHeadlightsStatus value)
        {
            // Same pattern as the purpose mapping: Undefined gets the generic text, the two known
            // states get their own resources, anything else its enum name.
            switch (value)
            {
                case DetectorEvent.Types.AutoRecognitionResult.Types.EHeadlightsStatus.Undefined:
                    return StringResources.Global_Undefined;
                case DetectorEvent.Types.AutoRecognitionResult.Types.EHeadlightsStatus.Enabled:
                    return StringResources.LPRSearchRuleView_VehicleHeadlightsEnabled;
                case DetectorEvent.Types.AutoRecognitionResult.Types.EHeadlightsStatus.Disabled:
                    return StringResources.LPRSearchRuleView_VehicleHeadlightsDisabled;
                default:
                    return value.ToString();
            }
        }

        public static string ToLocalizedString(this DetectorEvent.Types.AutoRecognitionResult.Types.EDirection value)
        {
            // Unknown maps to the generic Undefined text; Incoming and Outgoing have their own
            // resources, and other values print their name.
            switch (value)
            {
                case DetectorEvent.Types.AutoRecognitionResult.Types.EDirection.Unknown:
                    return StringResources.Global_Undefined;
                case DetectorEvent.Types.AutoRecognitionResult.Types.EDirection.Incoming:
                    return StringResources.LPRSearchRuleView_VehicleDirectionIncoming;
                case DetectorEvent.Types.AutoRecognitionResult.Types.EDirection.Outgoing:
                    return StringResources.LPRSearchRuleView_VehicleDirectionOutgoing;
                default:
                    return value.ToString();
            }
        }

        public static string ToLocalizedString(this DetectorEvent.Types.AutoRecognitionResult.Types.EPlateType value)
        {
            return value.EnumToLocalizedString();
        }
    }
}
