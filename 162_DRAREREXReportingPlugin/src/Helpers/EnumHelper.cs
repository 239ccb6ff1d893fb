/*
 * Extension method that returns the Description of the DisplayAttribute on an enum value's field,
 * or null when that field or attribute isn't found exactly once.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Reflection;

namespace DRAREREX.Reporting.Plugin.Helpers
{
    public static class EnumHelper
    {
        public static string GetDescriptionOfEnum(this Enum value)
        {
            MemberInfo[] memInfo = value.GetType().GetMember(value.ToString());

            // A combined flags value, whose ToString is a comma list, matches no single member and
            // yields null here.
            if (memInfo.Length != 1)
                return null;

            var attributes = memInfo[0].GetCustomAttributes(typeof (DisplayAttribute), false) as DisplayAttribute[] ?? new DisplayAttribute[0];
            if (attributes.Length != 1)
                return null;
            return attributes[0].Description;

        }
    }
}
