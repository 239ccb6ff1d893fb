/*
 * Serializable pair of integer bounds with a localized label, formatted as text and wrapped in an
 * anonymous object for JSON.
 */
using System;
using DRAREREX.Reporting.Plugin.Resources;

namespace DRAREREX.Reporting.Plugin
{
	[Serializable]
	public class Int32Range
	{
		public int StartValue;
		public int EndValue;
		public Int32Range()
		{ }
		public Int32Range(int start, int end)
		{
			StartValue = start;
			EndValue = end;
		}

		public string DisplayName
		{
            get { return PluginResources.ResourceManager.GetString("IntRange"); }
		}

		public override string ToString()
		{
            // Gives "label, start - end", e.g. "label, 3 - 7"; the bounds are neither ordered nor
            // checked.
            return String.Format("{0}, {1} - {2}", PluginResources.ResourceManager.GetString("IntRange"),StartValue.ToString(), EndValue.ToString());
		}

		public object ToJson()
		{
			return new
				{
					DisplayName = DisplayName,
					StartValue = StartValue,
					EndValue = EndValue
				};
		}
	}
}
