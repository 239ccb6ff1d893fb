namespace garvito.ngp.BusinessLayer
{
    /// <summary>
    /// A factory method that creates a component of type T (older business-layer root; a discovery provider's
    /// found devices, a host's equipment templates).
    /// </summary>
    public interface IConfigurableFactoryMethod<T> : IConfigurableFactoryMethod
    {
        /// <summary>As IConfigurableFactoryMethod.Create(); returns the component created.</summary>
        new T Create();
    }
}
