using System.ComponentModel;

namespace DRAREREX.Framework.UI.Utility.PropertyGridCustomization
{
    /// <summary>
    /// A property shown in the grid over another descriptor, with an error state of its own.
    /// </summary>
    public interface IPropertyDescriptorWrapper
    {
        PropertyDescriptor WrappedProperty { get; }

        void SetError(string errorMessage, object errorValue);

        void ResetError();
    }
}
