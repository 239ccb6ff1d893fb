/*
 * Supplies display names and area/region lookups for heat-map detectors and zones, falling back to
 * a shared placeholder directory pair when data is missing. Zone methods delegate to the zone's
 * HeatMapDetector. A detector's region is its Region, else its Server, else the placeholder, and
 * its area is that region's Parent. The description methods join names with the area and region
 * names as "name (area, region)".
 */
using System;
using System.Linq;
using Drarerex.Analytics.DataAccess.Model;
using Drarerex.Analytics.DataAccess.Model.HeatMap;
using DRAREREX.Intellect.DataTypes;
using Source = Drarerex.Analytics.DataAccess.Model.Source;

namespace DRAREREX.Reporting.CustomerBehaviorPlugin.Models.Helpers
{
    public static class SourceExtentions
    {
        /// <summary>
        /// "Область/Филилал/Регион"
        /// </summary>
        private static readonly Directory DefaultRegion = createDefaultRegion();

        /// <summary>
        /// Builds a two-level placeholder: an unknown-region directory whose Parent is a
        /// without-area directory that lists it as its only child, so the link runs both ways.
        /// </summary>
        private static Directory createDefaultRegion()
        {
            var defaultRegion = new Directory { Name = Resources.UnknownDirectory, Parent = new Directory { Name = Resources.WithoutArea } };
            // The child link is set after construction because the object initializer cannot refer
            // to defaultRegion itself.
            defaultRegion.Parent.Children = new[] {defaultRegion};

            return defaultRegion;
        }

        public static string GetName(this Source source)
        {
            // An explicit name wins; a null or empty name falls through to a generated label.
            if (!String.IsNullOrEmpty(source.Name))
            {
                return source.Name;
            }

            string myTypeName;
            if (source is Detector)
            {
                myTypeName = Resources.HeatMapDetector;
            }
            else if (source is Zone)
            {
                myTypeName = Resources.HeatMapZone;
            }
            else
            {
                myTypeName = "Source";
            }

            // For example, a nameless Zone with Id 7 yields the HeatMapZone resource text and 7 in
            // the form "<text N 7>".
            return String.Format("<{0} N {1}>", myTypeName, source.Id);
        }
        #region Detector

        public static Directory GetArea(this Zone source)
        {
            return GetArea(source.HeatMapDetector);
        }

        public static Directory GetRegion(this Zone source)
        {
            return GetRegion(source.HeatMapDetector);
        }

        public static Directory GetArea(this Detector source)
        {
            var region = GetRegion(source);
            // A region without a Parent, such as a Server fallback, maps to the placeholder area.
            return region.Parent ?? DefaultRegion.Parent;
        }

        public static Directory GetRegion(this Detector source)
        {
            // The order matters: an assigned Region is preferred over the Server, and the
            // placeholder is used only when both are null.
            return source.Region ?? source.Server ?? DefaultRegion;
        }

        public static string GetAreaName(this Zone source)
        {
            return GetAreaName(source.HeatMapDetector);
        }

        public static string GetAreaName(this Detector source)
        {
            // Only a null name falls back; an empty name is returned as is.
            return source.GetArea().Name ?? DefaultRegion.Parent.Name;
        }

        public static string GetRegionName(this Zone source)
        {
            return GetRegionName(source.HeatMapDetector);
        }

        public static string GetRegionName(this Detector source)
        {
            return source.GetRegion().Name ?? DefaultRegion.Name;
        }

        public static string GetDescription(this Detector detector, System.Collections.Generic.IEnumerable<int> selected)
        {
            Guard.ArgumentNotNull(detector, "detector is null");
            // Only zones whose Id is in selected are listed, comma-joined, and selected must not
            // be null; zones 1 "A" and 2 "B" with selected {2} give "B (area, region)".
            return String.Format("{0} ({1}, {2})", string.Join(", ", detector.Zones.Where(z => selected.Contains(z.Id)).Select(f => f.GetName()).ToArray()), detector.GetAreaName(), detector.GetRegionName());
        }
        #endregion
        #region Zone

        public static string GetDescription(this Zone zone)
        {
            Guard.ArgumentNotNull(zone, "zone is null");
            // The area and region both come from the detector, so a zone without one is rejected
            // up front.
            Guard.ArgumentNotNull(zone.HeatMapDetector, "(source as Zone).HeatMapDetector");
            return String.Format("{0} ({1}, {2})", zone.GetName(), zone.HeatMapDetector.GetAreaName(), zone.HeatMapDetector.GetRegionName());
        }
        #endregion
    }
}
