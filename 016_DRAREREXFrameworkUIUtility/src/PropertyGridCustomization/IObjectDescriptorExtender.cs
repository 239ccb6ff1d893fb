namespace DRAREREX.Framework.UI.Utility.PropertyGridCustomization
{
    /// <summary>
    /// Something an object descriptor is extended with (BaseObjectDescriptor.Extend); the
    /// descriptor finds out what it does by the interfaces it also implements.
    /// </summary>
    public interface IObjectDescriptorExtender
    {
    }
}
