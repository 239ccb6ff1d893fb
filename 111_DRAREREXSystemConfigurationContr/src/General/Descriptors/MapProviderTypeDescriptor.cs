/*
 * Two map provider descriptors turn the protobuf Struct custom data of each map type into editable
 * string properties, and write edited values back. CreateCustomDataProperties reads entries from
 * MapType.CustomData and adds one property per value. Each property name is the key text followed
 * by the map type index. A shared ref counter gives the properties their display order.
 * SetCustomDataProperties later gets those properties back, sorts their values by name prefix, and
 * rebuilds only the matching entries in a clone of the custom data before assigning it to the map
 * type. The two classes differ in which geocoder they recognise and which fields they expose.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Norvivio.Bl.Maps;
using DynamicData;
using Google.Protobuf.WellKnownTypes;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;

namespace DRAREREX.System.Configuration.Controllers.General.Descriptors
{
    /// <summary>
    /// Shows a tile URL for every map type that has custom data. Token, secret and two URL fields
    /// are added only when the stored geocoder name equals a fixed literal.
    /// </summary>
    public class OpenStreetMapProviderTypeDescriptor : MapProviderTypeDescriptor
    {
        public OpenStreetMapProviderTypeDescriptor(bool isCreating, MapProvider provider) : base(isCreating,
            provider)
        {
        }

        /// <summary>
        /// Returns an empty list when the map type has no custom data. The counter grows by one per
        /// property added, so the next map type continues the order: a start of 5 with all five
        /// properties leaves it at 10.
        /// </summary>
        protected override IEnumerable<PropertyDescriptor> CreateCustomDataProperties(
            ISourceUpdater<PropertyDescriptorWrapper, PropertyName> updater, int mapTypeIndex, string mapTypeCategory,
            ref int propertyOrder,
            MapType mapType)
        {
            var properties = new List<PropertyDescriptor>();
            var customData = mapType.CustomData;
            if (customData is not null)
            {
                // A missing TileUrl entry still produces a property, with an empty string as its
                // value.
                var tileUrl = "";
                if (customData.Fields.TryGetValue(PropertyName.TileUrl, out var value))
                {
                    tileUrl = value.StringValue;
                }
                // The index suffix keeps names unique across map types: for index 2, the key text
                // gets "2" appended.
                properties.Add(AddProperty<string>(updater,
                    $"{PropertyName.TileUrl}{mapTypeIndex}", StringResources.MapProviderSettings_TileUrl,
                    mapTypeCategory,
                    propertyOrder++, tileUrl));

                // Geocoding fields appear only for the recognised geocoder. Any other geocoding
                // entry is left unshown and untouched, because SetCustomDataProperties rebuilds it
                // only when a Token property is present.
                if (customData.Fields.TryGetValue(PropertyName.Geocoding, out var geoValue))
                {
                    var geocoding = geoValue.StructValue;
                    // StructValue is null when the entry holds a different kind of protobuf value,
                    // so that case is skipped.
                    if (geocoding is not null && geocoding.Fields.TryGetValue(PropertyName.Name, out var nameValue))
                    {
                        // This comparison is ordinal and case-sensitive, unlike the one in the
                        // 2GIS descriptor.
                        if (nameValue?.StringValue == "Dadata")
                        {
                            var token = "";
                            if (geocoding.Fields.TryGetValue(PropertyName.Token, out var tokenValue))
                            {
                                token = tokenValue.StringValue;
                            }
                            properties.Add(AddProperty<string>(updater,
                                $"{PropertyName.Token}{mapTypeIndex}", StringResources.MapProviderSettings_Token,
                                mapTypeCategory,
                                propertyOrder++, token));

                            var secret = "";
                            if (geocoding.Fields.TryGetValue(PropertyName.Secret, out var secretValue))
                            {
                                secret = secretValue.StringValue;
                            }
                            properties.Add(AddProperty<string>(updater,
                                $"{PropertyName.Secret}{mapTypeIndex}", StringResources.MapProviderSettings_Secret,
                                mapTypeCategory,
                                propertyOrder++, secret));

                            var baseUrl = "";
                            if (geocoding.Fields.TryGetValue(PropertyName.GeocodingBaseUrl, out var baseUrlValue))
                            {
                                baseUrl = baseUrlValue.StringValue;
                            }
                            properties.Add(AddProperty<string>(updater,
                                $"{PropertyName.GeocodingBaseUrl}{mapTypeIndex}", StringResources.MapProviderSettings_GeocodingBaseUrl,
                                mapTypeCategory,
                                propertyOrder++, baseUrl));

                            var suggestUrl = "";
                            if (geocoding.Fields.TryGetValue(PropertyName.SuggestionsBaseUrl, out var suggestUrlValue))
                            {
                                suggestUrl = suggestUrlValue.StringValue;
                            }
                            properties.Add(AddProperty<string>(updater,
                                $"{PropertyName.SuggestionsBaseUrl}{mapTypeIndex}", StringResources.MapProviderSettings_SuggestBaseUrl,
                                mapTypeCategory,
                                propertyOrder++, suggestUrl));
                        }
                    }
                }
            }
            return properties;
        }

        /// <summary>
        /// A value read as null is stored as an empty string. Prefixes are tested in branch order,
        /// so if one key name were a prefix of another, the earlier branch would take the property.
        /// </summary>
        protected override void SetCustomDataProperties(MapType mapType, IEnumerable<PropertyDescriptor> properties)
        {
            var tileUrl = "";
            var geoToken = "";
            var geoSecret = "";
            var geoBaseUrl = "";
            var geoSuggestUrl = "";
            foreach (var prop in properties)
            {
                if (prop.Name.StartsWith(PropertyName.TileUrl))
                    tileUrl = (string)prop.GetValue(null) ?? "";
                else if (prop.Name.StartsWith(PropertyName.Token))
                    geoToken = (string)prop.GetValue(null) ?? "";
                else if (prop.Name.StartsWith(PropertyName.Secret))
                    geoSecret = (string)prop.GetValue(null) ?? "";
                else if (prop.Name.StartsWith(PropertyName.GeocodingBaseUrl))
                    geoBaseUrl = (string)prop.GetValue(null) ?? "";
                else if (prop.Name.StartsWith(PropertyName.SuggestionsBaseUrl))
                    geoSuggestUrl = (string)prop.GetValue(null) ?? "";
            }
            // Only the entries whose properties were shown are replaced; other custom data entries,
            // and another geocoder's settings, are kept.
            var customData = mapType.CustomData?.Clone() ?? new Struct();
            // The tile URL is written only when a TileUrl property was created, which needs custom
            // data to have existed when the properties were built.
            if (properties.Any(prop => prop.Name.StartsWith(PropertyName.TileUrl)))
                customData.Fields[PropertyName.TileUrl] = new Value { StringValue = tileUrl };
            // The whole geocoding struct is replaced with exactly these five fields and the fixed
            // name. Any other fields it held before are dropped.
            if (properties.Any(prop => prop.Name.StartsWith(PropertyName.Token)))
                customData.Fields[PropertyName.Geocoding] = new Value
                {
                    StructValue = new Struct
                    {
                        Fields =
                        {
                            {PropertyName.Name, new Value { StringValue = "Dadata" }},
                            {PropertyName.Token, new Value { StringValue = geoToken }},
                            {PropertyName.Secret, new Value { StringValue = geoSecret }},
                            {PropertyName.GeocodingBaseUrl, new Value { StringValue = geoBaseUrl }},
                            {PropertyName.SuggestionsBaseUrl, new Value { StringValue = geoSuggestUrl }}
                        }
                    }
                };
            // The edited clone replaces the map type's Struct, so the instance held before this
            // call is not modified.
            mapType.CustomData = customData;
        }
    }

    /// <summary>
    /// Exposes a key and two URL fields, but only for a map type whose custom data already holds a
    /// geocoding entry naming this geocoder. No tile URL is shown.
    /// </summary>
    public class DoubleGisMapProviderTypeDescriptor : MapProviderTypeDescriptor
    {
        public DoubleGisMapProviderTypeDescriptor(bool isCreating, MapProvider provider) : base(isCreating, provider)
        {
        }

        protected override IEnumerable<PropertyDescriptor> CreateCustomDataProperties(
            ISourceUpdater<PropertyDescriptorWrapper, PropertyName> updater, int mapTypeIndex, string mapTypeCategory,
            ref int propertyOrder,
            MapType mapType)
        {
            var properties = new List<PropertyDescriptor>();
            var customData = mapType.CustomData;
            // Without custom data or a geocoding entry, no properties are produced and the counter
            // is not advanced.
            if (customData is not null && customData.Fields.TryGetValue(PropertyName.Geocoding, out var geoValue))
            {
                var geocoding = geoValue.StructValue;
                if (geocoding is not null && geocoding.Fields.TryGetValue(PropertyName.Name, out var nameValue))
                {
                    // The stored name is matched against the current localized resource, ignoring
                    // case. A name saved under another UI language may therefore fail to match,
                    // and the fields stay hidden.
                    if (string.Equals(nameValue?.StringValue, StringResources.MapProviderDescriptor_2Gis,
                            StringComparison.OrdinalIgnoreCase))
                    {
                        // A missing key still yields a property with an empty value, so it can be
                        // filled in.
                        var key = "";
                        if (geocoding.Fields.TryGetValue(PropertyName.Key, out var keyValue))
                        {
                            key = keyValue.StringValue;
                        }
                        properties.Add(AddProperty<string>(updater,
                            $"{PropertyName.Key}{mapTypeIndex}", StringResources.MapProviderSettings_GeocodingKey,
                            mapTypeCategory,
                            propertyOrder++, key));

                        var baseUrl = "";
                        if (geocoding.Fields.TryGetValue(PropertyName.GeocodingBaseUrl, out var baseUrlValue))
                        {
                            baseUrl = baseUrlValue.StringValue;
                        }
                        properties.Add(AddProperty<string>(updater,
                            $"{PropertyName.GeocodingBaseUrl}{mapTypeIndex}", StringResources.MapProviderSettings_GeocodingBaseUrl,
                            mapTypeCategory,
                            propertyOrder++, baseUrl));

                        var suggestUrl = "";
                        if (geocoding.Fields.TryGetValue(PropertyName.SuggestionsBaseUrl, out var suggestUrlValue))
                        {
                            suggestUrl = suggestUrlValue.StringValue;
                        }
                        properties.Add(AddProperty<string>(updater,
                            $"{PropertyName.SuggestionsBaseUrl}{mapTypeIndex}", StringResources.MapProviderSettings_SuggestBaseUrl,
                            mapTypeCategory,
                            propertyOrder++, suggestUrl));
                    }
                }
            }
            return properties;
        }

        protected override void SetCustomDataProperties(MapType mapType, IEnumerable<PropertyDescriptor> properties)
        {
            var key = "";
            var geoBaseUrl = "";
            var geoSuggestUrl = "";
            foreach (var prop in properties)
            {
                // Each branch keeps the last value seen for its prefix. A null value becomes an
                // empty string.
                if (prop.Name.StartsWith(PropertyName.Key))
                    key = (string)prop.GetValue(null) ?? "";
                else if (prop.Name.StartsWith(PropertyName.GeocodingBaseUrl))
                    geoBaseUrl = (string)prop.GetValue(null) ?? "";
                else if (prop.Name.StartsWith(PropertyName.SuggestionsBaseUrl))
                    geoSuggestUrl = (string)prop.GetValue(null) ?? "";
            }
            // Only the geocoding entry is replaced, and only when its properties were shown; other
            // custom data entries are kept. The name is written from the current localized
            // resource, so the stored value follows the UI language at save time.
            if (!properties.Any(prop => prop.Name.StartsWith(PropertyName.Key)))
                return;
            // Cloning keeps the other custom data entries. When the map type has no custom data, a
            // fresh Struct is started.
            var customData = mapType.CustomData?.Clone() ?? new Struct();
            customData.Fields[PropertyName.Geocoding] = new Value
            {
                StructValue = new Struct
                {
                    Fields =
                    {
                        {PropertyName.Name, new Value { StringValue = StringResources.MapProviderDescriptor_2Gis }},
                        {PropertyName.Key, new Value { StringValue = key }},
                        {PropertyName.GeocodingBaseUrl, new Value { StringValue = geoBaseUrl }},
                        {PropertyName.SuggestionsBaseUrl, new Value { StringValue = geoSuggestUrl }}
                    }
                }
            };
            mapType.CustomData = customData;
        }
    }
}
