/*
 * Turns a factory's property descriptor tree into a fresh unit of the factory's type. Each
 * descriptor becomes a property with the same id and read-only flag. A property with enumeration
 * items is defaulted to its first item, and the walk recurses into that item's properties. An
 * optional callback can set a property itself and so skip that default.
 */
using Norvivio.Bl.Config;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using System;
using System.Collections.Generic;
using System.Linq;
using Google.Protobuf.Collections;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors
{
    public class BaseUnitFactory : UnitFactory
    {
        protected BaseUnitFactory(IConfigUnit configUnit)
            : base(configUnit)
        {
        }

        /// <summary>
        /// The callback is passed down through every level of the recursion, not only the top
        /// level.
        /// </summary>
        protected Unit CreateUnitWithProperties(Func<PropertyDescriptor, Property, bool> customPropertyInitializer = null)
        {
            var result = new Unit
            {
                Type = Type
            };

            addPropertiesRecursive(Properties, result.Properties, customPropertyInitializer);

            return result;
        }

        private void addPropertiesRecursive(IEnumerable<PropertyDescriptor> factoryProperties,
                                            RepeatedField<Property> unitProperties,
                                            Func<PropertyDescriptor, Property, bool> customPropertyInitializer = null)
        {
            foreach (var factoryProperty in factoryProperties)
            {
                var unitProperty = new Property
                {
                    Id = factoryProperty.Id,
                    Readonly = factoryProperty.Readonly
                };

                // For group-valued descriptors, only the children's ids and read-only flags are
                // copied; their values are left unset.
                if (factoryProperty.ValueCase == PropertyDescriptor.ValueOneofCase.ValueProperties)
                {
                    unitProperty.ValueProperties = new PropertyGroup
                    {
                        Properties =
                        {
                            factoryProperty.ValueProperties.Properties.Select(p => new Property
                            {
                                Id = p.Id,
                                Readonly = p.Readonly
                            })
                        }
                    };
                }
                else
                {
                    unitProperty.Value = factoryProperty.Value;
                }

                // The property is added before the callback runs, so the callback changes the
                // instance already in the unit.
                unitProperties.Add(unitProperty);

                if (customPropertyInitializer != null)
                {
                    if (customPropertyInitializer.Invoke(factoryProperty, unitProperty))
                        continue;
                }

                // Without enumeration items, the copied value stays as it is and nothing nested is
                // added.
                if (factoryProperty.EnumConstraint is null || factoryProperty.EnumConstraint.Items.Count == 0)
                    continue;

                // The first item is the default. For example, items A and B give ValueString A,
                // and A's properties are added beneath this property, recursively.
                var constraintItem = factoryProperty.EnumConstraint.Items[0];
                unitProperty.ValueString = constraintItem.ValueString;
                addPropertiesRecursive(constraintItem.Properties, unitProperty.Properties, customPropertyInitializer);
            }
        }
    }
}
