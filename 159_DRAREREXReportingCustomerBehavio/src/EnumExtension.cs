using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Web.Mvc;
using DRAREREX.Localization;

namespace DRAREREX.Reporting.CustomerBehaviorPlugin
{
    /// <summary>
    /// Names enum values for the report pages and documents: a value's [Display] Name is looked up in the language
    /// file's section named by its GroupName; a value without one is shown by its name.
    /// </summary>
    public static class EnumExtension
    {
        public static string GetDisplayName(this Enum value)
        {
            var field = value.GetType().GetField(value.ToString());
            var display = field == null ? null : (DisplayAttribute)Attribute.GetCustomAttribute(field, typeof(DisplayAttribute));
            if (display == null || string.IsNullOrEmpty(display.Name))
                return value.ToString();
            return SharpShooterMultiLanguage.GetInstance().GetString(display.GroupName ?? "Shared", display.Name) ?? display.Name;
        }

        public static IEnumerable<SelectListItem> ToSelectList<T>(this T[] values, T selected) where T : struct
        {
            return values.Select(v => new SelectListItem
            {
                Text = GetDisplayName((Enum)(object)v),
                Value = v.ToString(),
                Selected = Equals(v, selected)
            }).ToList();
        }
    }
}
