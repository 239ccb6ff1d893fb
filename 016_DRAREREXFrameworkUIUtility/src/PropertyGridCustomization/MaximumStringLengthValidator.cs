/*
 * Shortens string property values that are longer than the limit in MaximumStringLengthAttribute,
 * and writes the shortened text back through the property descriptor. Properties without the
 * attribute and values that are not strings are left as they are.
 */
namespace DRAREREX.Framework.UI.Utility.PropertyGridCustomization
{
    public class MaximumStringLengthValidator : IPropertyValidator, IObjectDescriptorExtender
    {
        public void Validate(IBaseObjectDescriptor descriptor, ObjectPropertyChangedEventArgs e)
        {
            var maxLengthAttr = e.PropertyDescriptor.Attributes.GetAttributeOfType<MaximumStringLengthAttribute>();
            if (maxLengthAttr == null)
            {
                return;
            }

            if (e.Value is string value && value.Length > maxLengthAttr.MaximumLength)
            {
                e.PropertyDescriptor.SetValue(e.PropertyName, value.Substring(0, maxLengthAttr.MaximumLength));
            }
        }
    }
}
