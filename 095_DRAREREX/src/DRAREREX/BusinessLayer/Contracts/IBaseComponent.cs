using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.Domain;
using System;

namespace DRAREREX.BusinessLayer.Contracts
{
    /// <summary>
    /// Base component interface.
    /// </summary>
    public interface IBaseComponent : IActivatedComponent, IDisposable
    {
        /// <summary>
        /// Gets root object to manage the business object.
        /// </summary>
        IRootContainer Root { get; }

        /// <summary>
        /// Gets a name of the server this component belongs to.
        /// </summary>
        String NodeName { get; }

        /// <summary>
        /// Gets the identity of the component.
        /// </summary>
        IComponentIdentity Identity { get;  }

        /// <summary>
        /// Specifies whether the component is disposed or not.
        /// </summary>
        bool IsDisposed { get; }
    }
}
