using System;

using garvito.ngp.BusinessLayer;

namespace DRAREREX.BusinessLayer.Contracts
{
    /// <summary>
    /// A component of type T was added to or removed from its owner; Refresh means the whole
    /// collection of the domain has to be read again.
    /// </summary>
    public sealed class ComponentCollectionChangedEventArgs<T> : EventArgs
    {
        public ComponentCollectionChangedEventArgs(System.ComponentModel.CollectionChangeAction action, T component, IComponent owner, IDomain domain)
        {
            Action = action;
            Component = component;
            Owner = owner;
            Domain = domain;
        }

        public System.ComponentModel.CollectionChangeAction Action { get; }

        public T Component { get; }

        public IComponent Owner { get; }

        public IDomain Domain { get; }

        public override string ToString()
        {
            return string.Format("Component - '{0}', Action - '{1}'", Component, Action);
        }
    }
}
