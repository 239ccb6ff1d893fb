/*
 * Keeps named components in a thread-safe map keyed by each component's Name, where keys match
 * without regard to case under the invariant culture, so "Cam1" and "CAM1" are one entry. Add and
 * Remove go through virtual members, letting a subclass vet names in ValidateName before insertion
 * or change how removal and clearing work.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.BaseUtils;
using garvito.ngp.BusinessLayer;
using DRAREREX.BusinessLayer.Contracts.Domain;


namespace DRAREREX.BusinessLayer.Utility
{
	public class NamedComponentContainer<T> : INamedComponentContainer<T> where T : class, INamedComponent
	{
		private readonly ConcurrentDictionary<string, T> _storage = new ConcurrentDictionary<string, T>(StringComparer.InvariantCultureIgnoreCase);
		public int Count { get { return _storage.Count; } }

		public T Lookup(string name)
		{
			T component;
			_storage.TryGetValue(name, out component);
			return component;
		}

		public bool TryGetValue(string name, out T component)
		{
			return _storage.TryGetValue(name, out component);
		}

		public virtual void Add(T objectToAdd)
		{
			Guard.ArgumentNotNull(objectToAdd, "objectToAdd");
			string objectName = objectToAdd.Name;

			ValidateName(objectName);

			// TryAdd keeps the first component stored under a name, so adding a second one whose
			// name differs only in case leaves the map unchanged and raises no error.
			_storage.TryAdd(objectName, objectToAdd);
		}

		public void AddRange(IEnumerable<T> objectCollection)
		{
			foreach (T componentToAdd in objectCollection)
			{
				Add(componentToAdd);
			}
		}

		public bool Remove(T objectToRemove)
		{
			Guard.ArgumentNotNull(objectToRemove, "objectToRemove");
			// Removal is by name, so whichever component is stored under that name is removed,
			// even if it is a different instance from the argument.
			return Remove(objectToRemove.Name);
		}

		public virtual bool Remove(string name)
		{
			Guard.ArgumentNotNull(name, "name");

			T component;
			return _storage.TryRemove(name, out component);
		}

		public virtual void Clear()
		{
			_storage.Clear();
		}

		public void CopyTo(T[] array)
		{
			// The array must already hold at least as many elements as there are values at the
			// moment of the copy, since values are written from index 0.
			_storage.Values.CopyTo(array, 0);
		}

		public ICollection<T> Values
		{
			get
			{
				return _storage.Values;
			}
		}

		protected virtual void ValidateName(string name)
		{
		}

        public bool Exists(string name)
        {
            return _storage.ContainsKey(name);
        }

		#region IEnumerable<T> Members

		public IEnumerator<T> GetEnumerator()
		{
            return _storage.Values.GetEnumerator();
		}
		#endregion


		#region IEnumerable Members

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		#endregion
	}
}
