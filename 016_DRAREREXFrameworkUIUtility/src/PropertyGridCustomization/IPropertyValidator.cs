namespace DRAREREX.Framework.UI.Utility.PropertyGridCustomization
{
    /// <summary>
    /// Checks a changed property of a descriptor; it marks the property through
    /// e.PropertyDescriptor (SetError, ResetError) or corrects its value.
    /// </summary>
    public interface IPropertyValidator : IObjectDescriptorExtender
    {
        void Validate(IBaseObjectDescriptor descriptor, ObjectPropertyChangedEventArgs e);
    }
}
