/*
 * Holds a unit's child units grouped by element type. UnitChildren maps each type to one
 * collection, creates it on first request and enumerates children across all groups.
 * UnitCollection<T> stores units by name and raises CollectionChanged on each add and removal.
 * Disposing UnitChildren disposes each group that is IDisposable, and UnitCollection<T> in turn
 * disposes its units.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl
{
    internal class UnitChildren : IEnumerable<IUnit>, IDisposable
    {
        /// <summary>
        /// Values are typed as non-generic IEnumerable so collections of different T fit in one
        /// dictionary; GetUnitCollection casts them back.
        /// </summary>
        private Dictionary<Type, System.Collections.IEnumerable> _childen = new Dictionary<Type, System.Collections.IEnumerable>();

        #region IEnumerable<IUnit>

        /// <summary>
        /// Yields children group by group in dictionary order, casting each element to IUnit, so
        /// every group must hold IUnit items only.
        /// </summary>
        public IEnumerator<IUnit> GetEnumerator()
        {
            foreach(var entry in _childen)
                foreach(IUnit u in entry.Value)
                    yield return u;
        }

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
            foreach (var entry in _childen)
                foreach (IUnit u in entry.Value)
                    yield return u;
		}
		#endregion

        public IUnitCollection<T> GetUnitCollection<T>() where T : class, IUnit
        {
            System.Collections.IEnumerable collection = null;
            // An unknown type gets an empty collection that is registered and returned; later
            // calls for that type return the same instance.
            if (_childen.TryGetValue(typeof(T), out collection))
                return (IUnitCollection<T>)collection;

            var new_collection = new UnitCollection<T>();
            _childen.Add(typeof(T), new_collection);
            return new_collection;
        }

        public void SetUnitCollection<T>(IUnitCollection<T> value) where T : class, IUnit
        {
            // Replaces any existing group for T without disposing it.
            _childen[typeof(T)] = value;
        }

        #region IDisposable Members

        private bool _disposed = false;

        public void Dispose()
        {
            dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void dispose(bool disposing)
        {
            // The flag turns repeated Dispose calls into no-ops.
            if (_disposed) return;
            if (disposing)
            {
                foreach (System.Collections.IEnumerable coll in _childen.Values)
                {
                    IDisposable d = coll as System.IDisposable;
                    if (d != null)
                        d.Dispose();
                }
            }

            _disposed = true;
        }
        #endregion
    }

    internal class UnitCollection<T> : IDisposable, IUnitCollection<T> where T : class, IUnit
    {
        /// <summary>
        /// Keys are unit names; Dictionary rejects a null name with ArgumentNullException.
        /// </summary>
        private readonly Dictionary<string, T> _units = new Dictionary<string,T>();

        private IEnumerable<IUnitCollectionItemFactory> _supportedTypes = new List<IUnitCollectionItemFactory>();

        #region IUnitCollection<T> Members

        public int Count
        {
            get
            {
                return _units.Count;
            }
        }

        public bool Contains(string name)
        {
            return _units.ContainsKey(name);
        }

        public T Find(string name)
        {
            T res;
            _units.TryGetValue(name, out res);
            return res;
        }

        /// <summary>
        /// A name already present is ignored: the existing unit stays, the new one is dropped and
        /// no event is raised.
        /// </summary>
        public void Add(string name, T unit)
        {
            if (_units.ContainsKey(name))
                return;

            _units.Add(name, unit);
            onCollectionChanged(System.ComponentModel.CollectionChangeAction.Add, unit);
        }

        public void Remove(string name)
        {
            T u;
            // The unit is fetched before removal so the Remove event can carry it; an unknown name
            // raises nothing.
            _units.TryGetValue(name, out u);

            if (_units.Remove(name))
                onCollectionChanged(System.ComponentModel.CollectionChangeAction.Remove, u);            
        }

        public void Clear()
        {
            // Keys are copied first because Remove changes the dictionary, which cannot be
            // modified while it is being enumerated; each removal raises its own event.
            List<string> ss = new List<string>(_units.Keys);
            foreach (string s in ss)
                Remove(s);
        }

		public IEnumerable<IUnitCollectionItemFactory> SupportedTypes
		{
			get { return _supportedTypes; }
			set { _supportedTypes = value; }
		}

        public System.Collections.Generic.IEnumerator<T> GetEnumerator()
        {
            return _units.Values.GetEnumerator();
        }

		public event CollectionChangeEventHandler CollectionChanged;
        private void onCollectionChanged(CollectionChangeAction act, object item)
        {
            // Copying the handler to a local keeps an unsubscribe between the null check and the
            // call from leaving a null delegate.
            CollectionChangeEventHandler handler = CollectionChanged;
            if (handler != null)
                handler(this, new CollectionChangeEventArgs(act, item));
        }
		#endregion

		#region IEnumerable Members

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return _units.Values.GetEnumerator();
		}

		#endregion

		#region IDisposable Members

		private bool _disposed = false;

		public void Dispose()
		{
			dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void dispose(bool disposing)
		{
			if (_disposed) return;
			if (disposing)
			{
				// Units are disposed and dropped here without raising Remove events.
				foreach (var unit in _units.Values)
					((IUnit)unit).Dispose();
				_units.Clear();
			}

			_disposed = true;
		}
        #endregion
    }
}
