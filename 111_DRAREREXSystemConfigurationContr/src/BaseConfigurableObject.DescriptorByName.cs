namespace DRAREREX.System.Configuration.Controllers
{
    using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;

    /// <summary>
    /// The older controllers' request for one of a node's descriptors by name (the archives tab's binding grid asks the
    /// binding node for its linked-camera descriptor).
    /// </summary>
    public partial class BaseConfigurableObject<T>
    {
        public IBaseObjectDescriptor GetDescriptorBy(string name)
        {
            return CreateDescriptorBy(name);
        }
    }
}
