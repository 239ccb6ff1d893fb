using System;
using DRAREREX.BusinessLayer.Contracts.Domain;

namespace garvito.ngp.BusinessLayer
{
    /// <summary>
    /// Creation through a container of components (111 CreateDetectorCommand creates a camera's detector so).
    /// </summary>
    public static class TypedContainerExtensions
    {
        /// <summary>
        /// The factory of the container's components when the container also creates them (ITypedServiceProvider);
        /// a container that only lists its components can't create one.
        /// </summary>
        public static IConfigurableFactoryMethod CreateFactoryMethod<T>(this ITypedContainer<T> container) where T : INamedComponent
        {
            var provider = container as ITypedServiceProvider<T>;
            if (provider == null)
                throw new NotSupportedException();
            return provider.CreateFactoryMethod();
        }
    }
}
