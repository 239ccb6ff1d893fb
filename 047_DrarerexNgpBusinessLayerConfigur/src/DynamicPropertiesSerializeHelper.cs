/*
 * Converts a component's dynamic properties into DetectorParams records and writes such records
 * back into properties. GetDetectorParams walks the dynamic property descriptors and keeps those
 * matching the requested browsability and not hidden by a false controlling flag. It then emits
 * each one's short name, type enum, unwrapped value and generic flag. SetValue does the reverse
 * for one descriptor: it checks that the stored type enum matches the property type, then turns
 * the string value into the property type by direct assignment, invariant double parsing, the
 * type's TypeConverter, or JSON for arrays.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Web.Script.Serialization;
using Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.ComponentModel;
using Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.Generic;
using Drarerex.Ngp.BusinessLayer.Configuration.NGPConfiguration;
using Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo;
using garvito.ngp.Common.Logging;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl
{
    internal class DynamicPropertiesSerializeHelper
    {
        internal static DetectorParams[] GetDetectorParams(object component, BrowsableAttribute browsable)
        {
            PropertyDescriptorCollection descriptors = DynamicPropertiesTypeDescription.GetDynamicProperties(component, false);
            // The second collection is only used to find the property named by
            // VariableBrowsableAttribute, which controls whether this one is emitted.
            PropertyDescriptorCollection fixedDescriptors = DynamicPropertiesTypeDescription.GetDynamicProperties(component, true);
            var result = new List<DetectorParams>(descriptors.Count);
            foreach (PropertyDescriptor descriptor in descriptors)
            {
                if (browsable.Browsable != descriptor.IsBrowsable)
                {
                    continue;
                }

                var variableBrowsable = descriptor.Attributes[typeof(VariableBrowsableAttribute)] as VariableBrowsableAttribute;
                if (variableBrowsable != null)
                {
                    PropertyDescriptor variableDescriptor = SafeTypeDescriptor.Find(fixedDescriptors, variableBrowsable.PropertyName);
                    if (variableDescriptor != null)
                    {
                        object propertyValue = variableDescriptor.GetValue(component);
                        // Only a boolean false hides the property; a missing controlling property
                        // or a non-bool value keeps it.
                        if (propertyValue is bool && (bool)propertyValue == false)
                        {
                            continue;
                        }
                    }
                }

                bool generic = false;
                var genericAttribute = (descriptor.Attributes[typeof(GenericPropertyAttribute)] as GenericPropertyAttribute);
                if (genericAttribute != null && genericAttribute.IsGeneric)
                {
                    generic = true;
                }

                object value = descriptor.GetValue(component);
                // PropertyValue wrappers are unwrapped so the record holds the inner value.
                object propValue = value is PropertyValue ? ((PropertyValue)value).Value : value;

                string name = descriptor.Name;
                // Everything up to and including the first slash is dropped, so "Group/Threshold"
                // is stored as "Threshold"; names without a slash are kept whole.
                int dotIndex = name.IndexOf("/", StringComparison.InvariantCulture);
                if (dotIndex >= 0)
                {
                    name = name.Substring(dotIndex + 1);
                }

                result.Add(new DetectorParams(name, DetectorParams.ConvertToEnum(descriptor.PropertyType), propValue, generic));
            }

            return result.ToArray();
        }

        internal static void SetValue(object component, PropertyDescriptor propertyDesc, DetectorParams parameters)
        {
            // A missing descriptor is logged with the parameter name, when there is one, but a
            // null parameter set is skipped silently.
            if (propertyDesc == null)
            {
                Log.Warn("The property \"{0}.{1}\" is not supported.", new object[] { component, parameters != null ? parameters.Name : null });
                return;
            }

            if (parameters == null)
            {
                return;
            }

            // Types are compared through the same enum mapping GetDetectorParams uses, so a value
            // written as one type is never coerced into a different one.
            if (!Equals(parameters.Type, DetectorParams.ConvertToEnum(propertyDesc.PropertyType)))
            {
                Log.Warn("The type \"{0}\" read from config not match property \"{1}.{2}\" type \"{3}\" or is not supported.", new object[] { parameters.Type, component, parameters.Name, propertyDesc.PropertyType.Name });
                return;
            }

            TypeConverter typeConverter = TypeDescriptor.GetConverter(propertyDesc.PropertyType);
            if (propertyDesc.PropertyType == typeof(string))
            {
                propertyDesc.SetValue(component, parameters.Value);
                return;
            }

            if (propertyDesc.PropertyType == typeof(double))
            {
                double value;
                // Parsing uses invariant culture, so "1.5" parses while "1,5" does not; a failed
                // parse leaves the property unchanged and logs nothing.
                if (double.TryParse(parameters.Value, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out value))
                {
                    propertyDesc.SetValue(component, value);
                    return;
                }
            }
            else if (typeConverter.CanConvertFrom(typeof(string)))
            {
                object convertResult = null;
                try
                {
                    convertResult = typeConverter.ConvertFromString(parameters.Value);
                }
                catch (Exception e)
                {
                    // A conversion exception is logged and leaves convertResult null, so the
                    // property keeps its old value.
                    Log.Error(e);
                }

                if (convertResult != null)
                {
                    propertyDesc.SetValue(component, convertResult);
                    return;
                }
            }
            else if (propertyDesc.PropertyType.IsArray)
            {
                propertyDesc.SetValue(component, new JavaScriptSerializer().Deserialize(parameters.Value, propertyDesc.PropertyType));
                return;
            }
            else
            {
                Log.Warn("Property  \"{0}.{1}\" type {2} does not support convert from string.", new object[] { component, parameters.Name, propertyDesc.PropertyType });
            }
        }

    }
}
