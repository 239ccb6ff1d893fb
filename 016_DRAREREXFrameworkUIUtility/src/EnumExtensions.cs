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

        /// <summary>
        /// The member's display name (its DisplayName attribute, localized when it is a LocalizableDisplayName); the
        /// member name when it has none.
        /// </summary>
        public static string GetEnumDisplayName(this Enum value)
        {
            var field = value.GetType().GetField(value.ToString());
            var attributes = field?.GetCustomAttributes(typeof(global::System.ComponentModel.DisplayNameAttribute), false);
            return attributes != null && attributes.Length > 0
                ? ((global::System.ComponentModel.DisplayNameAttribute)attributes[0]).DisplayName
                : value.ToString();
        }

        /// <summary>
        /// The member's description (its Description attribute, localized when it is a LocalizableDescription); empty
        /// when it has none.
        /// </summary>
        public static string GetDescription(this Enum value)
        {
            var field = value.GetType().GetField(value.ToString());
            var attributes = field?.GetCustomAttributes(typeof(global::System.ComponentModel.DescriptionAttribute), false);
            return attributes != null && attributes.Length > 0
                ? ((global::System.ComponentModel.DescriptionAttribute)attributes[0]).Description
                : string.Empty;
        }
    }
}
