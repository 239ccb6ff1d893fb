/*
 * Builds archive volume units from a template. The template has a VolumeType property whose
 * enumeration items are property groups, one per storage type. GetUnitProperties picks the group
 * for a storage type and, inside it, the connection parameters variant for a schema. Create turns
 * the edited property wrappers back into a unit: a few values sit on the unit itself, and the rest
 * nest under the VolumeType property.
 */
using System;
using System.Collections.Generic;
using Norvivio.Bl.Config;
using DynamicData.Kernel;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configurator;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility;
using System.Linq;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors
{
    public class ArchiveVolumeUnitFactory : BaseUnitFactory, IArchiveVolumeUnitFactory
    {
        public ArchiveVolumeUnitFactory(IConfigUnit configUnit) : base(configUnit)
        {
        }

        public IEnumerable<PropertyDescriptor> GetUnitProperties(EArchiveFileSystemType storageType, string schema)
        {
            // Without a VolumeType template, there is nothing to offer, so an empty sequence is
            // returned.
            var volumeTypeProperty = this[PropertyName.VolumeType].ValueOrDefault();
            if (volumeTypeProperty is null)
                return Enumerable.Empty<PropertyDescriptor>();

            var storageTypeString = getStorageTypeText(storageType);

            // The storage type is matched against the enumeration items by text, for example Block
            // against "block".
            var volumePropertyGroup = volumeTypeProperty
                                        .EnumConstraint
                                        .Items
                                        .FirstOrDefault(item => item.ValueString == storageTypeString);

            if (volumePropertyGroup is null)
                return Enumerable.Empty<PropertyDescriptor>();

            // Inside the chosen group, the ConnectionParams property holds one enumeration item
            // per schema.
            var schemaHolder = volumePropertyGroup
                                .Properties
                                .FirstOrDefault(p => (PropertyName)p.Id == PropertyName.ConnectionParams);

            // An item matches when its property group contains a Schema property whose ValueString
            // equals the requested schema. A missing ConnectionParams property leaves this null.
            var schemaConstraintsItem = schemaHolder?
                                            .EnumConstraint
                                            .Items
                                            .FirstOrDefault(item => item.ValuePropertyGroup.Properties.FirstOrDefault(p => (PropertyName)p.Id == PropertyName.Schema) is PropertyDescriptor schemaProperty && schemaProperty.ValueString == schema);

            if (schemaConstraintsItem != null)
            {
                // For Samba, an empty, writable SmbDomain entry is added to the template item
                // itself. The Any check keeps repeated calls from adding it twice.
                if ((ArchiveVolumeSchema)schema == ArchiveVolumeSchema.Samba && !schemaConstraintsItem.ValuePropertyGroup.Properties.Any(p => (PropertyName)p.Id == PropertyName.SmbDomain))
                {
                    schemaConstraintsItem.ValuePropertyGroup.Properties.Add(new PropertyDescriptor
                    {
                        Id = PropertyName.SmbDomain,
                        Readonly = false,
                        ValueString = ""
                    });
                }

                // schemaHolder is non-null here, because a matching item exists only when it was
                // found. Its ValueProperties become a new group built from the matched schema's
                // properties.
                schemaHolder.ValueProperties = new PropertyDescriptorGroup(schemaConstraintsItem.ValuePropertyGroup);
            }

            // The group's properties are returned even when no schema matched; in that case the
            // connection parameters are left as they were.
            return volumePropertyGroup.Properties;
        }

        public Unit Create(EArchiveFileSystemType storageType,
                           IReadOnlyCollection<PropertyDescriptorWrapper> properties)
        {
            // Every other property except the three top-level ones is nested under this VolumeType
            // property, whose text is the storage type.
            var volumeTypeProperty = new Property
            {
                Id = PropertyName.VolumeType,
                ValueString = getStorageTypeText(storageType),
            };

            var unit = new Unit
            {
                Type = UnitType.ArchiveVolume,
                Properties =
                {
                    volumeTypeProperty
                }
            };

            properties.ForEach(property =>
            {
                var propertyName = (PropertyName)property.Name;
                // Volume size, format and AES key are stored directly on the unit, beside
                // VolumeType.
                if (propertyName.In(PropertyName.VolumeSize, PropertyName.Format, PropertyName.AesKeyHex))
                {
                    unit.Properties.Add(new Property
                    {
                        Id = property.Name,
                        Value = property.Value
                    });

                    return;
                }

                if (propertyName == PropertyName.ConnectionParams)
                {
                    // The connection parameters come from the wrapped descriptor's expandable
                    // properties. Each one is copied as a name and value pair into a nested group.
                    var connectionParams = property.WrappedProperty.As<IUnitPropertyDescriptor>().ExpandableTypeDescriptor.Properties;
                    var propertyItem = new Property
                    {
                        Id = property.Name,
                        ValueProperties = new PropertyGroup
                        {
                            Properties = { connectionParams.Select(p => new Property { Id = p.Name, Value = p.Value }) }
                        }
                    };

                    volumeTypeProperty.Properties.Add(propertyItem);

                    return;
                }

                // Any remaining property becomes a child of VolumeType.
                volumeTypeProperty.Properties.Add(new Property
                {
                    Id = property.Name,
                    Value = property.Value
                });
            });

            return unit;
        }

        private static string getStorageTypeText(EArchiveFileSystemType storageType)
        {
            // Every value other than Block maps to "object".
            return storageType == EArchiveFileSystemType.Block ? "block" : "object";
        }
    }
}
