/*
 * A do-nothing implementation of ITypedServiceProvider<T>. Mutators ignore their input and Count
 * is zero. Lookup, Create, the factory method and the discovery provider return null. Exists and
 * IsDeletable return false, and enumeration yields nothing.
 */
namespace DRAREREX.BusinessLayer.Model.FakeObjects
{
    using global::System.Collections;
    using global::System.Collections.Generic;
    using global::System.ComponentModel;
    using garvito.ngp.BusinessLayer;
    using IComponent = garvito.ngp.BusinessLayer.IComponent;

    /// <summary>
    /// T must be a class implementing the garvito IComponent, which the alias selects over the
    /// System.ComponentModel one.
    /// </summary>
    public class FakeTypedServiceProvider<T> : ITypedServiceProvider<T> where T : class, IComponent
    {
        public void Add(INamedComponent component)
        { }

        public void Add(IComponent component, string name)
        { }

        public void Clear()
        { }

        /// <summary>
        /// Declared for the interface but never raised by this class.
        /// </summary>
        public event CollectionChangeEventHandler CollectionChanged;

        public int Count
        {
            get { return 0; }
        }

        public bool Exists(string name)
        {
            return false;
        }

        public T Lookup(string name)
        {
            return null;
        }

        public void Remove(string name)
        { }

        public void Remove(INamedComponent component)
        { }

        /// <summary>
        /// Returns a new empty list's enumerator per call, so enumeration ends at once with no
        /// items.
        /// </summary>
        public IEnumerator<T> GetEnumerator()
        {
            return new List<T>().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return new List<T>().GetEnumerator();
        }

        /// <summary>
        /// Callers get null for any name and arguments, so they must handle a null result.
        /// </summary>
        public T Create(string name, params object[] createParams)
        {
            return null;
        }

        public IConfigurableFactoryMethod<T> CreateFactoryMethod()
        {
            return null;
        }

        public void Delete(T instance)
        { }

        public void Delete(string name)
        { }

        public IDiscoveryProvider<T> DiscoveryProvider
        {
            get { return null; }
        }

        public bool IsDeletable(T instance)
        {
            return false;
        }

        public bool IsDeletable(string name)
        {
            return false;
        }
    }
}
