/*
 * Extends the map-provider descriptor with geocoder settings kept in each map type's protobuf
 * Struct CustomData under the Geocoding key. When that entry names the expected geocoder, four
 * string properties are shown: geocoding key, suggest key and the two base URLs. On capture the
 * same four values are read back by name prefix and written as a fresh Geocoding struct, so edits
 * round-trip through the base class's per-map descriptor lists.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Norvivio.Bl.Maps;
using DynamicData;
using Google.Protobuf.WellKnownTypes;
using DRAREREX.Framework.StatisticsServer;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;

namespace DRAREREX.System.Configuration.Controllers.General.Descriptors
{
    public class YandexMapProviderTypeDescriptor : MapProviderTypeDescriptor
    {
        public YandexMapProviderTypeDescriptor(bool isCreating, MapProvider provider)
            : base(isCreating, provider)
        {
        }

        /// <summary>
        /// Adds the four string properties only when CustomData has a Geocoding struct whose Name
        /// field matches the geocoder name checked below. Otherwise it returns an empty list, and
        /// the map type shows only the standard fields.
        /// </summary>
        protected override IEnumerable<PropertyDescriptor> CreateCustomDataProperties(ISourceUpdater<PropertyDescriptorWrapper, PropertyName> updater, int mapTypeIndex, string mapTypeCategory, ref int propertyOrder, MapType mapType)
        {
            var propertyDescriptors = new List<PropertyDescriptor>();
            var customData = mapType.CustomData;

            if (customData != null &&
                customData.Fields.TryGetValue(PropertyName.Geocoding, out var geocoder))
            {
                // StructValue is null when the Geocoding value is not a struct, and that case
                // skips the block.
                var geocoderStruct = geocoder.StructValue;
                if (geocoderStruct != null && geocoderStruct.Fields.TryGetValue(PropertyName.Name, out var geocoderName))
                {
                    if (geocoderName?.StringValue == "Yandex")
                    {
                        // A field missing from the struct is shown as an empty string, and the
                        // same holds for the three fields that follow.
                        var geocodingKey = "";
                        if (geocoderStruct.Fields.TryGetValue(PropertyName.GeocodingKey, out var geocodingKeyValue))
                        {
                            geocodingKey = geocodingKeyValue.StringValue;
                        }
                        // Each name is the field prefix plus the map index, the same scheme the
                        // base class uses for per-map properties. propertyOrder++ continues the
                        // shared counter, for example 8 to 11 after a DefaultCenter at 7.
                        propertyDescriptors.Add(AddProperty(updater,
                            $"{PropertyName.GeocodingKey}{mapTypeIndex}",
                            StringResources.MapProviderSettings_GeocodingKey,
                            mapTypeCategory, propertyOrder++, geocodingKey));

                        var suggestKey = "";
                        if (geocoderStruct.Fields.TryGetValue(PropertyName.SuggestKey, out var suggestKeyValue))
                        {
                            suggestKey = suggestKeyValue.StringValue;
                        }
                        propertyDescriptors.Add(AddProperty(updater,
                            $"{PropertyName.SuggestKey}{mapTypeIndex}",
                            StringResources.MapProviderSettings_SuggestKey,
                            mapTypeCategory, propertyOrder++, suggestKey));
                        var geocodingBaseUrl = "";
                        if (geocoderStruct.Fields.TryGetValue(PropertyName.GeocodingBaseUrl, out var geocodingBaseUrlValue))
                        {
                            geocodingBaseUrl = geocodingBaseUrlValue.StringValue;
                        }
                        propertyDescriptors.Add(AddProperty(updater,
                            $"{PropertyName.GeocodingBaseUrl}{mapTypeIndex}",
                            StringResources.MapProviderSettings_GeocodingBaseUrl,
                            mapTypeCategory, propertyOrder++, geocodingBaseUrl));
                        var suggestBaseUrl = "";
                        if (geocoderStruct.Fields.TryGetValue(PropertyName.SuggestionsBaseUrl, out var suggestBaseUrlValue))
                        {
                            suggestBaseUrl = suggestBaseUrlValue.StringValue;
                        }
                        propertyDescriptors.Add(AddProperty(updater,
                            $"{PropertyName.SuggestionsBaseUrl}{mapTypeIndex}",
                            StringResources.MapProviderSettings_SuggestBaseUrl,
                            mapTypeCategory, propertyOrder++, suggestBaseUrl));
                    }
                }
            }
            return propertyDescriptors;
        }

        /// <summary>
        /// Values are collected by prefix from the descriptors this map type received, and a null
        /// value becomes an empty string.
        /// </summary>
        protected override void SetCustomDataProperties(MapType mapType, IEnumerable<PropertyDescriptor> properties)
        {
            var geocodingKey = "";
            var suggestKey = "";
            var geocodingBaseUrl = "";
            var suggesBaseUrl = "";
            var hasGeocoderProperties = false;
            foreach (var property in properties)
            {
                if (property.Name.StartsWith(PropertyName.GeocodingKey))
                {
                    geocodingKey = (string)property.GetValue(null) ?? "";
                    hasGeocoderProperties = true;
                    continue;
                }

                if (property.Name.StartsWith(PropertyName.SuggestKey))
                {
                    suggestKey = (string)property.GetValue(null) ?? "";
                    hasGeocoderProperties = true;
                    continue;
                }

                if (property.Name.StartsWith(PropertyName.GeocodingBaseUrl))
                {
                    geocodingBaseUrl = (string)property.GetValue(null) ?? "";
                    hasGeocoderProperties = true;
                    continue;
                }

                if (property.Name.StartsWith(PropertyName.SuggestionsBaseUrl))
                {
                    suggesBaseUrl = (string)property.GetValue(null) ?? "";
                    hasGeocoderProperties = true;
                    continue;
                }
            }
            // Only the Geocoding entry is replaced; other CustomData entries are kept. Nothing is
            // written when no geocoder properties were shown.
            if (!hasGeocoderProperties)
            {
                return;
            }
            // A clone of CustomData is edited, or a new Struct when CustomData is null, and the
            // result is assigned back to the map type below.
            var customData = mapType.CustomData?.Clone() ?? new Struct();
            // The rebuilt entry writes all five fields, including the fixed geocoder name. Any
            // other fields of the former Geocoding struct are therefore not carried over.
            customData.Fields[PropertyName.Geocoding] = new Value
            {
                StructValue = new Struct {
                    Fields =
                    {
                        { PropertyName.Name, new Value { StringValue =  "Yandex" } },
                        { PropertyName.GeocodingKey, new Value { StringValue = geocodingKey } },
                        { PropertyName.SuggestKey, new Value { StringValue = suggestKey } },
                        { PropertyName.GeocodingBaseUrl, new Value { StringValue = geocodingBaseUrl } },
                        { PropertyName.SuggestionsBaseUrl, new Value { StringValue = suggesBaseUrl} }
                    }

                }
            };
            mapType.CustomData = customData;
        }
    }
}
