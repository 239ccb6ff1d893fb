/*
 * Presents one map provider as property-grid entries and turns the edits back into a
 * ConfigureMapProvidersRequest. CreateProperties fills a DynamicData SourceCache with a common
 * group, holding the name plus an API key for non-default providers. For each map type it adds
 * enable, zoom and default-center entries and remembers that map type's descriptors by its
 * MapTypes key. CaptureChanges later reads those descriptors, writes their values onto a clone of
 * the provider and adds it to the request's Changed list, or adds the Id to Removed. Subclasses
 * extend both directions through the CreateCustomDataProperties and SetCustomDataProperties hooks.
 */
using Norvivio.Bl.Maps;
using Norvivio.Bl.Primitive;
using DynamicData;
using Google.Protobuf.WellKnownTypes;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Extensions;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.GeneralConfigurationDialog;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;

namespace DRAREREX.System.Configuration.Controllers.General.Descriptors
{
    public class MapProviderTypeDescriptor : BaseObjectDescriptor, IMapProviderTypeDescriptor
    {
        private readonly MapProvider _provider;

        /// <summary>
        /// True when this provider has the same Id as MapProvider.Default. Such a provider gets no
        /// ApiKey property, and CanRemove is false for it.
        /// </summary>
        private readonly bool _isDefault;

        /// <summary>
        /// Maps each map-type key to the descriptors CreateProperties made for it. CaptureChanges
        /// reads edited values back from here, so it must run after CreateProperties or the indexer
        /// lookup throws KeyNotFoundException.
        /// </summary>
        private readonly ConcurrentDictionary<string, IEnumerable<PropertyDescriptor>> _mapTypeProperties = new ConcurrentDictionary<string, IEnumerable<PropertyDescriptor>>();

        public MapProviderTypeDescriptor(bool isCreating, MapProvider provider)
            : base(isCreating, provider)
        {
            _provider = provider;
            Id = provider.Id;
            _isDefault = MapProvider.Default.Id == _provider.Id;
        }

        public string Id { get; }

        public string Name
        {
            get { return GetPropertyValue<string>(PropertyName.Name); }
            set { SetPropertyValue(PropertyName.Name, value); }
        }

        public string ApiKey
        {
            get { return GetPropertyValue<string>(PropertyName.ApiKey); }
            set { SetPropertyValue(PropertyName.ApiKey, value); }
        }

        public bool CanRemove => _provider.Id != MapProvider.Default.Id;

        public void CaptureChanges(ConfigureMapProvidersRequest request)
        {
            // A removal is recorded only for a provider that was not being created and has a
            // non-empty Etag. Otherwise the provider is dropped without any entry.
            if (IsRemoving)
            {
                if (!IsCreating && !_provider.Etag.IsNullOrEmpty())
                {
                    request.Removed.Add(Id);
                }

                return;
            }

            // A provider is sent when it is new, edited or Selected. An unchanged, unselected
            // provider adds nothing to the request.
            if (IsCreating || EditingStatus == EditingStatus.Changed || _provider.Selected)
            {
                var provider = _provider.Clone();
                provider.Name = Name;
                provider.ApiKey = ApiKey;

                // With exactly one map type, that type has no Name property of its own and takes
                // the provider's Name, both here and in the loop below.
                var singleMap = provider.MapTypes.Count == 1;
                if (singleMap)
                {
                    provider.MapTypes.Values.First().Name = Name;
                }

                foreach (var keyValuePair in provider.MapTypes)
                {
                    var propertyDescriptors = _mapTypeProperties[keyValuePair.Key];
                    var mapType = keyValuePair.Value;
                    foreach (var property in propertyDescriptors)
                    {
                        // Each per-map name is a PropertyName prefix followed by the map index, so
                        // matching is by prefix. GetValue gets null because each
                        // ValuePropertyDescriptor holds its own value.
                        if (property.Name.StartsWith(PropertyName.Name))
                        {
                            mapType.Name = singleMap ? provider.Name : property.GetValue(null) as string;
                            continue;
                        }

                        if (property.Name.StartsWith(PropertyName.Enabled))
                        {
                            // An unset Enabled value reads as false, while the zoom values stay
                            // nullable.
                            mapType.Enabled = (bool)(property.GetValue(null) ?? false);
                            continue;
                        }

                        if (property.Name.StartsWith(PropertyName.MinZoom))
                        {
                            mapType.MinZoom = (int?)property.GetValue(null);
                            continue;
                        }

                        if (property.Name.StartsWith(PropertyName.MaxZoom))
                        {
                            mapType.MaxZoom = (int?)property.GetValue(null);
                            continue;
                        }

                        if (property.Name.StartsWith(PropertyName.DefaultZoom))
                        {
                            mapType.DefaultZoom = (int?)property.GetValue(null);
                            continue;
                        }

                        if (property.Name.StartsWith(PropertyName.DefaultCenter))
                        {
                            // The edited PointF is wrapped into a Norvivio.Bl.Primitive.Point.
                            mapType.DefaultCenter = new Norvivio.Bl.Primitive.Point((PointF)property.GetValue(null));
                            continue;
                        }
                    }
                    // Lets a subclass copy its extra descriptors back into the map type after the
                    // standard fields are set.
                    SetCustomDataProperties(mapType, propertyDescriptors);
                }

                request.Changed.Add(provider);
            }
        }

        /// <summary>
        /// Does nothing here. It pairs with CreateCustomDataProperties in subclasses.
        /// </summary>
        protected virtual void SetCustomDataProperties(MapType mapType, IEnumerable<PropertyDescriptor> properties)
        {
        }

        protected override void CreateProperties(SourceCache<PropertyDescriptorWrapper, PropertyName> cache)
        {
            // All descriptors are added inside one Edit batch, and RaisePropertiesInitialized runs
            // only after it completes.
            cache.Edit((updater) =>
            {
                // order numbers properties across the whole grid, and sort numbers categories.
                // Example, a non-default provider with two map types: Name is 0 and ApiKey 1; the
                // first map gets Name 2, Enabled 3, MinZoom 4, MaxZoom 5, DefaultZoom 6 and
                // DefaultCenter 7, then custom fields from 8. Categories are numbered 0 for the
                // common group, then 1 and 2 for the maps.
                var order = 0;
                var sort = 0;

                var group = $"&{sort++}. {StringResources.MapProviderSettings_GategoryCommon}";

                AddProperty(updater, PropertyName.Name, StringResources.MapProviderSettings_ProviderName, group, order++, _provider.Name);


                if (!_isDefault)
                {
                    // A null key is shown as an empty string.
                    AddProperty(updater, PropertyName.ApiKey, StringResources.MapProviderSettings_ApiKey, group, order++,
                        _provider.ApiKey ?? "",
                        new List<Attribute>
                        {
                            new LocalizableDescriptionAttribute("MapProviderSettings_ApiKey_Description")
                        });
                }

                var singleMap = _provider.MapTypes.Count == 1;

                var mapIndex = 0;
                foreach (var pair in _provider.MapTypes)
                {
                    var mapTypeProperties = new List<PropertyDescriptor>();
                    // The list is registered before it is filled, and this same instance then
                    // receives the descriptors added below.
                    _mapTypeProperties[pair.Key] = mapTypeProperties;
                    // A single map type shares the common category. Several map types each get
                    // their own numbered category titled with the map's name.
                    var mapTypeCategory = singleMap ? group : $"&{sort++}. {pair.Value.Name}";

                    if (!singleMap)
                    {
                        mapTypeProperties.Add(AddProperty(updater,
                            $"{PropertyName.Name}{mapIndex}",
                            StringResources.MapProviderSettings_ProviderName,
                            mapTypeCategory, order++, pair.Value.Name));
                    }

                    mapTypeProperties.AddRange(new[]
                    {
                        AddProperty(updater, $"{PropertyName.Enabled}{mapIndex}", StringResources.Global_Enable, mapTypeCategory, order++, pair.Value.Enabled),
                        AddProperty(updater, $"{PropertyName.MinZoom}{mapIndex}", StringResources.MapProviderSettings_MinZoom, mapTypeCategory, order++, pair.Value.MinZoom),
                        AddProperty(updater, $"{PropertyName.MaxZoom}{mapIndex}", StringResources.MapProviderSettings_MaxZoom, mapTypeCategory, order++, pair.Value.MaxZoom),
                        AddProperty(updater, $"{PropertyName.DefaultZoom}{mapIndex}", StringResources.MapProviderSettings_DefaultZoom, mapTypeCategory, order++, pair.Value.DefaultZoom),
                        addDefaultCenterProperty(updater, $"{PropertyName.DefaultCenter}{mapIndex}", StringResources.MapProviderSettings_DefaultCenter, mapTypeCategory, order++, (PointF)pair.Value.DefaultCenter),
                    });

                    // order is passed by ref, so properties a subclass adds advance the shared
                    // counter for later map types.
                    mapTypeProperties.AddRange(CreateCustomDataProperties(updater, mapIndex, mapTypeCategory, ref order, pair.Value));

                    mapIndex++;
                }
            });
            RaisePropertiesInitialized();
        }

        protected virtual IEnumerable<PropertyDescriptor> CreateCustomDataProperties(
            ISourceUpdater<PropertyDescriptorWrapper, PropertyName> updater,
            int mapTypeIndex,
            string mapTypeCategory,
            ref int propertyOrder,
            MapType mapType
            )
        {
            return Array.Empty<PropertyDescriptor>();
        }

        /// <summary>
        /// Attaches a TypeConverterAttribute naming PointFConverter to the default-center entry.
        /// </summary>
        private ValuePropertyDescriptor addDefaultCenterProperty(ISourceUpdater<PropertyDescriptorWrapper, PropertyName> updater, string propertyName, string displayName, string category, int order, PointF value)
        {
            var attributes = new List<Attribute>
            {
                new TypeConverterAttribute(typeof(PointFConverter))
            };

            return AddProperty(updater, propertyName, displayName, category, order, value, attributes);
        }
        
        /// <summary>
        /// Appends category, display name and order to the given list, which is changed in place.
        /// It then registers the descriptor through AddObjectProperty and returns it so callers can
        /// keep it in the per-map list.
        /// </summary>
        protected ValuePropertyDescriptor AddProperty<T>(ISourceUpdater<PropertyDescriptorWrapper, PropertyName> updater, string propertyName, string displayName, string category, int order, T value, List<Attribute> attributes = null)
        {
            if (attributes == null)
            {
                attributes = new List<Attribute>();
            }

            attributes.AddRange(new Attribute[]
            {
                new CategoryAttribute(category),
                new DisplayNameAttribute(displayName),
                new PropertyOrderAttribute(order)
            });

            var descriptor = ValuePropertyDescriptor.Create(propertyName, value, attributes.ToArray());
            AddObjectProperty(updater, descriptor);
            return descriptor;
        }
    }
}
