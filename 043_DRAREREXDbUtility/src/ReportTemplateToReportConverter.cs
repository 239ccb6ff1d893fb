/*
 * Copies values stored for a report template onto a report object's properties through reflection.
 * A static table maps report property names to converters, and each converter looks up its own
 * option name among the values. Convert walks that table and runs a converter only when the
 * report's runtime type has a property with that name. Strings are copied as they are, booleans
 * are parsed, and Period has its period type and day count set. A missing option is logged as a
 * warning and leaves the property unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.DbUtility.Entities;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Logging;
using DRAREREX.Reporting.Plugin;

namespace DRAREREX.DbUtility
{
	public static class ReportTemplateToReportConverter
	{
		/// <summary>
		/// Option name that holds the day count for Period; convertPeriod looks for the same name.
		/// </summary>
		public const string NDaysAgoInputName = "days_ago";

		/// <summary>
		/// Keys are report property names; each value writes that property from the matching
		/// template option.
		/// </summary>
		private static Dictionary<string, Action<IReport, System.Reflection.PropertyInfo, IEnumerable<TemplateProperyValue>>> _convertes;

		static ReportTemplateToReportConverter()
		{
			_convertes = new Dictionary<string, Action<IReport, System.Reflection.PropertyInfo, IEnumerable<TemplateProperyValue>>>();
			_convertes.Add("Department", delegate(IReport report, System.Reflection.PropertyInfo property, IEnumerable<TemplateProperyValue> values)
			{
				convertString(report, property, "department_id", values);
			});
			_convertes.Add("Region", delegate(IReport report, System.Reflection.PropertyInfo property, IEnumerable<TemplateProperyValue> values)
			{
				convertString(report, property, "region_id", values);
			});
			_convertes.Add("Person", delegate(IReport report, System.Reflection.PropertyInfo property, IEnumerable<TemplateProperyValue> values)
			{
				convertString(report, property, "person_id", values);
			});
			_convertes.Add("OnlyWorkingRegion", delegate(IReport report, System.Reflection.PropertyInfo property, IEnumerable<TemplateProperyValue> values)
			{
				convertBoolean(report, property, "working_region", values);
			});
			_convertes.Add("DisplayEntersAndExits", delegate(IReport report, System.Reflection.PropertyInfo property, IEnumerable<TemplateProperyValue> values)
			{
				convertBoolean(report, property, "display_enters_exits", values);
			});
			_convertes.Add("Compressed", delegate(IReport report, System.Reflection.PropertyInfo property, IEnumerable<TemplateProperyValue> values)
			{
				convertBoolean(report, property, "compressed_report", values);
			});
			_convertes.Add("Period", delegate(IReport report, System.Reflection.PropertyInfo property, IEnumerable<TemplateProperyValue> values)
			{
				convertPeriod(report, property, values);
			});
		}

		public static void Convert(IReport report, IEnumerable<TemplateProperyValue> values)
		{
			System.Reflection.PropertyInfo property;
			foreach (KeyValuePair<string, Action<IReport, System.Reflection.PropertyInfo, IEnumerable<TemplateProperyValue>>> converte in _convertes)
			{
				// A report type without the property is skipped silently, with no log entry.
				property = report.GetType().GetProperty(converte.Key);
				if (property != null)
				{
					converte.Value(report, property, values);
				}
			}
		}

		private static void convertString(IReport report, System.Reflection.PropertyInfo property, string optionName, IEnumerable<TemplateProperyValue> values)
		{
			// If several values share the option name, the first in the sequence wins.
			IEnumerable<TemplateProperyValue> source = from v in values
				where v.Name == optionName
				select v;
			if (source.Any())
			{
				// The raw string is assigned directly, so the target property must accept a string
				// or SetValue throws.
				property.SetValue(report, source.First().Value, null);
				Log.Info("Converter: property \"{0}\" to \"{1}.{2}\"=\"{3}\" converted.", optionName, report.GetType().ToString(), property.Name, property.GetValue(report, null));
			}
			else
			{
				Log.Warn("Converter: source property \"{0}\" for \"{1}.{2}\" not found.", optionName, report.GetType().ToString(), property.Name);
			}
		}

		private static void convertBoolean(IReport report, System.Reflection.PropertyInfo property, string optionName, IEnumerable<TemplateProperyValue> values)
		{
			IEnumerable<TemplateProperyValue> source = from v in values
				where v.Name == optionName
				select v;
			if (source.Any())
			{
				// Parsing ignores letter case, and text that is not "true" or "false" leaves
				// result false; for example "1" sets the property to false.
				bool.TryParse(source.First().Value, out var result);
				property.SetValue(report, result, null);
				Log.Info("Converter: property \"{0}\" to \"{1}.{2}\"={3} converted.", optionName, report.GetType().ToString(), property.Name, property.GetValue(report, null));
			}
			else
			{
				Log.Warn("Converter: source property \"{0}\" for \"{1}.{2}\" not found.", optionName, report.GetType().ToString(), property.Name);
			}
		}

		private static void convertPeriod(IReport report, System.Reflection.PropertyInfo property, IEnumerable<TemplateProperyValue> values)
		{
			// Either option name is accepted; if both are present, whichever comes first in the
			// values is used.
			IEnumerable<TemplateProperyValue> source = from v in values
				where v.Name == "current_date_periodType" || v.Name == "date_periodType"
				select v;
			if (source.Any())
			{
				DateTimePeriod dateTimePeriod = (DateTimePeriod)property.GetValue(report, null);
				// Enum.Parse takes a member name or number, matching case exactly. Unknown text
				// throws, and nothing here catches it, so the exception leaves Convert.
				dateTimePeriod.CurrentPeriodType = (DatePeriodType)Enum.Parse(typeof(DatePeriodType), source.First().Value);
				Log.Info("Converter: property \"{0}\" to \"{1}.Period.CurrentPeriodType\"={2} converted.", source.First().Name, report.GetType().ToString(), dateTimePeriod.CurrentPeriodType.ToString());
				// The day count is read only after a period type was found; without one, days_ago
				// is ignored.
				IEnumerable<TemplateProperyValue> source2 = from v in values
					where v.Name == "days_ago"
					select v;
				if (source2.Any())
				{
					// A value that does not parse as an integer sets NDaysAgo to 0.
					int.TryParse(source2.First().Value, out var result);
					dateTimePeriod.NDaysAgo = result;
					Log.Info("Converter: property \"{0}\" to \"{1}.Period.NDaysAgo\"={2} converted.", "days_ago", report.GetType().ToString(), dateTimePeriod.NDaysAgo.ToString());
				}
			}
			else
			{
				Log.Warn("Converter: source property \"current_date_periodType\" or \"date_periodType\" for \"{0}.{1}\" not found.", report.GetType().ToString(), property.Name);
			}
		}
	}
}
