/*
 * Holds eight numeric traffic statistics, each tagged with a localized display-name resource key,
 * and exposes them by property name through reflection. GetNames lists the properties as name and
 * localized-name pairs. GetValue reads one back by the same name, so a name produced by GetNames
 * can be passed straight to GetValue.
 */
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Attributes;
using System.Linq;
using System.Reflection;
using System.Web;

namespace DRAREREX.Reporting.AutoPlugin.Models
{
	public class TrafficStatsVisibleData
	{
	    [LocalizedDisplayName("TrafficStatsVisibleData_Count", ResourceType = typeof (Resources))]
	    public double Count { get; set; }

        [LocalizedDisplayName("TrafficStatsVisibleData_AverageSpeed", ResourceType = typeof(Resources))]
        public double AverageSpeed { get; set; }

        [LocalizedDisplayName("TrafficStatsVisibleData_ViolationCount", ResourceType = typeof(Resources))]
        public double ViolationCount { get; set; }

        [LocalizedDisplayName("TrafficStatsVisibleData_OverspeedViolationCount", ResourceType = typeof(Resources))]
        public double OverspeedViolationCount { get; set; }

        [LocalizedDisplayName("TrafficStatsVisibleData_WrongSideViolationCount", ResourceType = typeof(Resources))]
        public double WrongSideViolationCount { get; set; }

        [LocalizedDisplayName("TrafficStatsVisibleData_StoppedCount", ResourceType = typeof(Resources))]
        public double StoppedCount { get; set; }

        [LocalizedDisplayName("TrafficStatsVisibleData_AverageOccupancy", ResourceType = typeof(Resources))]
        public double AverageOccupancy { get; set; }

        [LocalizedDisplayName("TrafficStatsVisibleData_TrafficJam", ResourceType = typeof(Resources))]
        public double TrafficJam { get; set; }

		/// <summary>
		/// The lookup is by exact, case-sensitive name, and the result is cast to double; an
		/// unknown name makes GetProperty return null, so the call throws.
		/// </summary>
		public double GetValue(string name)
		{
			return (double)GetType().GetProperty(name).GetValue(this, null);
		}

		/// <summary>
		/// The filter tests the property's type, not the property itself; all eight are double, so
		/// all eight are listed in reflection order.
		/// </summary>
		public static LocalizedConstParam[] GetNames()
		{
			return
				typeof (TrafficStatsVisibleData)
					.GetProperties()
					.Where(pi => pi.PropertyType.IsPublic)
					.Select(pi => new LocalizedConstParam
						{
							Name = pi.Name.ToString(), 
							LocalizedName = pi.getDisplayName()
						})
					.ToArray();
		}

	}
}
