using System;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.UI.Utility
{
    public static class EnumExtensions
    {
        /// <summary>
        /// The text of the resource named "&lt;typeName&gt;_&lt;value&gt;", e.g. "IntrusionAction_Appear"; null when
        /// there is no such resource.
        /// </summary>
        public static string ToLocalizedString(string typeName, string value)
        {
            return StringResources.ResourceManager.GetString(typeName + "_" + value);
        }

        /// <summary>
        /// The text of the resource named after the enum type and the member, e.g.
        /// "VehicleColorType_Black"; the member name when there is no such resource.
        /// </summary>
        public static string EnumToLocalizedString(this Enum value)
        {
            return ToLocalizedString(value.GetType().Name, value.ToString()) ?? value.ToString();
        }
    }
}
