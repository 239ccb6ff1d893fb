/*
 * Serializable time of day that defaults to 10:00, with a localized label, two-digit "HH:mm" text
 * and an anonymous JSON shape.
 */
using System;
using DRAREREX.Reporting.Plugin.Resources;

namespace DRAREREX.Reporting.Plugin
{
    [Serializable]
    public class Time
    {
        public TimeSpan TimeOclock;

        public Time()
        {
            TimeOclock = new TimeSpan(10, 0, 0);
        }
        public string DisplayName
        {
            get { return PluginResources.ResourceManager.GetString("Time"); }
        }

        public override string ToString()
        {
            // Seconds are ignored, e.g. 09:05:30 prints "09:05".
            return String.Format("{0:D2}:{1:D2}", TimeOclock.Hours, TimeOclock.Minutes);
        }
        public object ToJson()
        {
            return new
            {
                DisplayName = DisplayName,
                Value = TimeOclock
            };
        }
    }
}
