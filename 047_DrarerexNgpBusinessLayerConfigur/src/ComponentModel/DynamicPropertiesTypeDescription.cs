/*
 * Builds a custom type descriptor for one instance. Its static properties, each wrapped in
 * VariablePropertyDescriptor, come first, followed by the properties of its dynamic container when
 * the instance implements ISupportDynamicProperties. Container attributes are appended after the
 * parent's type attributes. Everything is computed once in the constructor, and the overrides
 * return the cached collections. The static helpers ask TypeDescriptor for properties filtered by
 * the dynamic marker attributes.
 */
using System;
using System.ComponentModel;
using garvito.ngp.Common;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.ComponentModel
{
    public sealed class DynamicPropertiesTypeDescription: CustomTypeDescriptor
    {
        #region Constructors

        public DynamicPropertiesTypeDescription(ICustomTypeDescriptor parent, object instance)
            :base(parent)
        {
            parent.ArgumentNotNull("parent");
            instance.ArgumentNotNull("instance");

            var component = instance;

            // Reads from the parent descriptor given to the base constructor; the GetProperties
            // override would return the still-empty field.
            PropertyDescriptorCollection variableProps = base.GetProperties();

            ISupportDynamicProperties iSupportDynamicProperties = component as ISupportDynamicProperties;
            IDynamicPropertiesContainer container = iSupportDynamicProperties != null ? iSupportDynamicProperties.DynamicPropertiesContainer : null;
            // An instance without dynamic property support contributes zero dynamic properties.
            int dynCount = container != null ? container.GetDynamicProperties().Count : 0;

            // Static properties take the first slots and dynamic ones follow. With 3 static and 2
            // dynamic properties, the array has 5 entries and the dynamic ones land at indexes 3
            // and 4.
            PropertyDescriptor[] properties = new PropertyDescriptor[variableProps.Count + dynCount];


            for (int i = 0; i < variableProps.Count; i++)
            {
                properties[i] = new VariablePropertyDescriptor(variableProps[i]);
            }

            if (container != null)
            {
                container.GetDynamicProperties().CopyTo(properties, variableProps.Count);
            }

            // The true argument makes the collection read-only. When there are no properties at
            // all, the field stays null.
            _properties = properties.Length > 0
                              ? new PropertyDescriptorCollection(properties, true)
                              : null;

            // Attributes are merged only when the container has at least one. A DeviceType
            // container has none, so GetAttributes falls back to the parent's attributes.
            if ((container != null) && (container.GetDynamicAttributes() != null) &&
                (container.GetDynamicAttributes().Count > 0))
            {
                // At this point _attributes is still null, so the GetAttributes override returns
                // the parent's attributes rather than a merged set.
                var defaultAttributes = GetAttributes();

                var containerAttributes = container.GetDynamicAttributes();
                // Parent attributes come first, then the container's. With 4 parent attributes and
                // 2 from the container, the container's occupy slots 4 and 5.
                var attributes = new Attribute[containerAttributes.Count + defaultAttributes.Count];
                defaultAttributes.CopyTo(attributes, 0);
                containerAttributes.CopyTo(attributes, defaultAttributes.Count);

                _attributes = new AttributeCollection(attributes);
            }
        }

        #endregion

        #region Fields

        private PropertyDescriptorCollection _properties;
        private AttributeCollection _attributes;

        #endregion

        #region CustomTypeDescriptor Members

        /// <summary>
        /// Returns the properties of this instance of a component.
        /// </summary>
        /// <returns>
        /// An <see cref="T:System.ComponentModel.PropertyDescriptorCollection"></see> with the properties of the component.
        /// </returns>
        public override PropertyDescriptorCollection GetProperties()
        {
            return _properties;
        }
        
        /// <summary>
        /// Returns the properties of this instance of a component that have the specified attributes.
        /// </summary>
        /// <param name="attributes">An array of type <see cref="T:System.Attribute"></see> that is used as a filter.</param>
        /// <returns>
        /// An <see cref="T:System.ComponentModel.PropertyDescriptorCollection"></see> with the properties that match the specified attributes.
        /// </returns>
        public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            // Keeps a property only if it matches every filter attribute. A filter attribute the
            // property lacks still matches when the filter equals that attribute type's Default
            // instance.
            PropertyDescriptorCollection result = new PropertyDescriptorCollection(new PropertyDescriptor[0]);

            foreach (PropertyDescriptor propertyDescriptor in _properties)
            {
                if (propertyDescriptor.Attributes.Contains(attributes))
                {
                    result.Add(propertyDescriptor);
                }
            }

            return result;
        }

        internal static PropertyDescriptorCollection GetDynamicProperties(object component)
        {
            // Returns every property marked dynamic, whatever its control flag.
            return TypeDescriptor.GetProperties(component, new Attribute[] { DynamicPropertyAttribute.Yes });
        }

        /// <summary>
        /// Passing false selects dynamic properties marked No or carrying no control attribute,
        /// since a missing one counts as Default, which is No.
        /// </summary>
        internal static PropertyDescriptorCollection GetDynamicProperties(object component, bool withControlProperties)
        {
            return TypeDescriptor.GetProperties(component, new Attribute[] {DynamicPropertyAttribute.Yes,
                                                                            withControlProperties
                                                                                ? DynamicControlPropertyAttribute.Yes
                                                                                : DynamicControlPropertyAttribute.No});
        }

        
        /// <summary>
        /// Falls back to the parent's attributes whenever the constructor did not merge container
        /// attributes.
        /// </summary>
        public override AttributeCollection GetAttributes()
        {
            if (_attributes == null)
            {
                return base.GetAttributes();
            }

            return _attributes;
        }
        #endregion
    }
}
