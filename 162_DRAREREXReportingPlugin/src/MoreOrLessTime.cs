/*
 * Holds a comparison condition and a time span for report filters and renders them for views. It
 * provides a select list of the MoreLess values with localized text, a localized display name, a
 * readable string and an anonymous object for JSON output.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Reporting.Plugin.Helpers;
using DRAREREX.Reporting.Plugin.Resources;

namespace DRAREREX.Reporting.Plugin
{
    [Serializable]
    public class MoreOrLessTime
    {
        public MoreOrLessTime()
        {
        }

        public MoreOrLessTime(TimeSpan time)
        {
            Time = time;
        }
        
        public MoreLess Condition;

        public TimeSpan Time;

        public IEnumerable<SelectListItem> GetSelectListItems()
        {
            var result = new List<SelectListItem>();

            // The "as" cast returns null if the array type does not match, and in that case no
            // list is built.
            var possibleValues = Enum.GetValues(typeof(MoreLess)) as MoreLess[];
            if (possibleValues == null)
            {
                return null;
            }
            foreach (var value in possibleValues)
            {
                // The item text is the resource whose key is the value's enum description, and the
                // item equal to the current Condition is marked selected.
                result.Add(new SelectListItem
                                    {
                                        Value = value.ToString(),
                                        Text = PluginResources.ResourceManager.GetString(value.GetDescriptionOfEnum()),
                                        Selected = Condition == value
                                    });
            }

            return result;
        }

        public string DisplayName
        {
            get { return PluginResources.ResourceManager.GetString("MoreOrLessTime"); }
        }

        public override string ToString()
        {
            // "hours" is chosen when Hours is above zero and "minutes" otherwise. For example,
            // 1:30 prints "01:30" with the hours text, and 0:45 prints "00:45" with the minutes
            // text. Days and seconds are not shown.
            var measureUnit = Time.Hours > 0 ? "hours" : "minutes";
            return string.Format("{0} {1:D2}:{2:D2} {3}", PluginResources.ResourceManager.GetString(Condition.ToString()),
                Time.Hours, Time.Minutes, PluginResources.ResourceManager.GetString(measureUnit));
        }

        public object ToJson()
        {
            // The anonymous object carries the localized display name together with the raw
            // condition and time.
            return new { DisplayName, Condition, Time };
        }
    }
}
