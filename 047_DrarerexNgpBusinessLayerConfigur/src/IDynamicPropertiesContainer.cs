/*
 * Exposes attributes and properties that are built at run time, with value reads and writes keyed
 * by property descriptor.
 */
using System.ComponentModel;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl
{
    internal interface IDynamicPropertiesContainer
    {
        AttributeCollection GetDynamicAttributes();
        PropertyDescriptorCollection GetDynamicProperties();
        object GetValue(PropertyDescriptor property);
        void SetValue(PropertyDescriptor property, object value);
    }
}
