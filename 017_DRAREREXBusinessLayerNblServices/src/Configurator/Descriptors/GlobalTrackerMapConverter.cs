/*
 * Acts as the property-grid type converter for a semicolon-separated string of map ids. The
 * constructor loads map metadata once from the service locator into _availableMaps, and all three
 * conversions use that snapshot. ConvertFrom turns a map name into that map's Guid id. ConvertTo
 * shows a fixed placeholder instead of the raw id list. GetProperties expands the id string into
 * one child row per known map, sorted by map name.
 */
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils.Extensions;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors
{
	public class GlobalTrackerMapConverter : TypeConverter
	{
		/// <summary>
		/// Becomes an empty sequence when no IMapManager is registered or it has no metadata, so
		/// every lookup finds nothing instead of failing.
		/// </summary>
		readonly global::System.Collections.Generic.IEnumerable<IMap> _availableMaps;

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			var mapNames = value as string;
			if (mapNames == null)
			{
				return base.ConvertFrom(context, culture, value);
			}

			// An empty name and a name that matches no map both give Guid.Empty. With duplicate
			// names, the first map in the sequence wins, compared case-sensitively. The result is
			// a boxed Guid, not a string.
			return mapNames.IsNullOrEmpty()
				? Guid.Empty
				: _availableMaps
					.FirstOrDefault(m => m.Name == mapNames)?.Id ?? Guid.Empty;
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destType)
		{
			// Only string values get the placeholder, so "id1;id2" displays as "(" + resource text
			// + "...)". The individual ids appear as the expanded child rows instead.
			if (destType == typeof(string) && value is string)
			{
				return "(" + StringResources.GlobalTrackerConfiguration_MapsGroupNodeValue + "...)";
			}

			return base.ConvertTo(context, culture, value, destType);
		}

		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
		{
			var mapIdsStr = value as string;
			if (mapIdsStr == null)
			{
				return TypeDescriptor.GetProperties(value, attributes);
			}
			// For example, "id1;junk;id2" drops "junk" because it fails Guid parsing, and it drops
			// any id with no matching map. The rest are sorted by Name. Each row is named by the
			// Guid string and displays the map name.
			var properties = mapIdsStr.SplitBySeparator(";")
				.Select(id =>
				{
					Guid guid;
					if (!Guid.TryParse(id, out guid))
					{
						return null;
					}

					return _availableMaps.FirstOrDefault(m => m.Id == guid);
				}).Where(map => map != null)
				.OrderBy(map => map.Name)
				.Select(map =>
				{
					return ValuePropertyDescriptor.Create(
						map.Id.ToString(),
						"",
						new Attribute[] { new DisplayNameAttribute(map.Name) },
						true);
				})
				.ToArray();

			return new PropertyDescriptorCollection(properties);
		}


		public GlobalTrackerMapConverter()
		{
			var mapManager = Framework.Utility.DependencyInjector.ServiceLocator.GetInstanceOrDefault<IMapManager>();
			// The null-conditional and fallback keep the converter usable when no map manager is
			// available.
			_availableMaps = mapManager?.MapsMeta ?? Enumerable.Empty<IMap>();
		}
	}
}
