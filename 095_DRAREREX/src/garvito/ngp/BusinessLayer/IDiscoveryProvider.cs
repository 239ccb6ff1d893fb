using System;
using System.Collections.Generic;

namespace garvito.ngp.BusinessLayer
{
    /// <summary>
    /// The discovery of a host's components of one kind (older business-layer root): the factory methods of the
    /// devices it has found, each ready to create one; a search runs in the background and tells of its progress.
    /// </summary>
    public interface IDiscoveryProvider<T>
    {
        IEnumerable<IConfigurableFactoryMethod<T>> FactoryMethods { get; }

        /// <summary>Raised while a search runs and the factory methods found so far change.</summary>
        event EventHandler SearchProgressChanged;

        /// <summary>Raised when the set of factory methods changes.</summary>
        event EventHandler FactoryMethodsChanged;

        /// <summary>Raised when a search started by StartForceSearch ends.</summary>
        event EventHandler ForceSearchFinished;

        void StartSearch();

        /// <summary>Searches again, forgetting the devices found before.</summary>
        void StartForceSearch();
    }
}
