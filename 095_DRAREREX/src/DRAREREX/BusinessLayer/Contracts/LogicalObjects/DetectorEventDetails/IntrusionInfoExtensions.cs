/*
 * Builds display text for an intrusion event's class type and its actions, looking each raw string
 * up through EnumExtensions.ToLocalizedString under a fixed resource prefix.
 */
using System.Linq;
using Norvivio.Bl.Events;
using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;
using DRAREREX.Framework.BaseUtils.Extensions;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.Contracts.LogicalObjects.DetectorEventDetails
{
    public static class IntrusionInfoExtensions
    {
        private const string CLASS_TYPE_RESOURCE_PREFIX = "IntrusionClassType";
        private const string ACTION_RESOURCE_PREFIX = "IntrusionAction";

        public static string ToLocalizedClassType(this IntrusionInfo info)
        {
            return toLocalizedString(CLASS_TYPE_RESOURCE_PREFIX, info?.ClassType);
        }

        public static string ToLocalizedAction(this IntrusionInfo info)
        {
            // A null info, or null or empty Actions, gives an empty string; otherwise each action
            // is localized and joined with ", ", e.g. two actions give "first, second".
            return info?.Actions.IsNullOrEmpty() == false
                ? string.Join(", ", info.Actions.Select(action => toLocalizedString(ACTION_RESOURCE_PREFIX, action)))
                : string.Empty;
        }

        private static string toLocalizedString(string typeName, string value)
        {
            // Null or empty values return an empty string before any lookup is tried.
            return value.IsNullOrEmpty()
                ? string.Empty
                : EnumExtensions.ToLocalizedString(typeName, value);
        }
    }
}
