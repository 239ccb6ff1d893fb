namespace DRAREREX.System.Configuration.Controllers
{
    /// <summary>
    /// The older nodes' (DetectorEngineConfigurableObject) refresh of what their descriptors show after an apply or a
    /// change of their object: the descriptor's properties are read again.
    /// </summary>
    public partial class BaseConfigurableObject<T>
    {
        public virtual void UpdateDescriptors()
        {
            ResetDescriptorProperties();
        }
    }
}
