using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.UI.Utility.PropertyGridCustomization
{
    /// <summary>
    /// Marks the named property invalid while its text is empty (e.g. a detector's or stream's display name).
    /// </summary>
    public class StringEmptyPropertyValidator : IPropertyValidator
    {
        private readonly PropertyName _propertyName;

        public StringEmptyPropertyValidator(PropertyName propertyName)
        {
            _propertyName = propertyName;
        }

        public void Validate(IBaseObjectDescriptor descriptor, ObjectPropertyChangedEventArgs e)
        {
            if ((PropertyName)e.PropertyName == _propertyName && string.IsNullOrWhiteSpace(e.Value as string))
            {
                e.PropertyDescriptor.SetError(StringResources.Global_ValueCantBeEmpty, e.Value);
            }
        }
    }
}
