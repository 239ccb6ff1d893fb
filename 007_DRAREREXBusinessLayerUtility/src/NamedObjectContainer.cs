using System;
using System.Collections;
using System.Collections.Generic;

using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.Utility
{
	/// <summary>
	/// Names are compared ignoring case under the invariant culture, so "Cam1" and "CAM1" collide
	/// as one key.
	/// </summary>
	public class NamedObjectContainer<T> : INamedObjectContainer<T>
		where T : class, INamedObject
	{
		private readonly Dictionary<string, T> _storage = new Dictionary<string, T>(StringComparer.InvariantCultureIgnoreCase);

		public int Count
		{
			get { return _storage.Count; }
		}

		/// <summary>
		/// Returns null for an unknown name; a null name makes the dictionary throw.
		/// </summary>
		public T Lookup(string name)
		{
			T result = null;
			_storage.TryGetValue(name, out result);
			return result;
		}

		/// <summary>
		/// A duplicate name, compared ignoring case, makes the dictionary throw ArgumentException.
		/// ValidateName runs first so that derived classes can reject the item before it is stored.
		/// </summary>
		public virtual void Add(T objectToAdd)
		{
			Guard.ArgumentNotNull(objectToAdd, "objectToAdd");
			var name = objectToAdd.Name;
			ValidateName(name);

			_storage.Add(name, objectToAdd);
		}

		/// <summary>
		/// Items are added one at a time, so a failure part way through leaves the earlier items
		/// stored.
		/// </summary>
		public void AddRange(IEnumerable<T> objectCollection)
		{
			foreach (var item in objectCollection)
			{
				Add(item);
			}
		}

		public bool Remove(T objectToRemove)
		{
			Guard.ArgumentNotNull(objectToRemove, "objectToRemove");
			return Remove(objectToRemove.Name);
		}

		public virtual bool Remove(string name)
		{
			Guard.ArgumentNotNull(name, "name");
			return _storage.Remove(name);
		}

		public virtual void Clear()
		{
			_storage.Clear();
		}

		/// <summary>
		/// The array must have room for Count items starting at index zero.
		/// </summary>
		public void CopyTo(T[] array)
		{
			_storage.Values.CopyTo(array, 0);
		}

		/// <summary>
		/// Validates that an item with a given name can be added to container.
		/// </summary>
		/// <param name="name">The name to validate</param>
		/// <exception cref="System.ArgumentException">Thrown if an item with a given name already exists in container or a given name is wrong.</exception>
		protected virtual void ValidateName(string name)
		{
		}

		public bool Exists(string name)
		{
			return _storage.ContainsKey(name);
		}

		#region IEnumerable<T> Members

		/// <summary>
		/// Values come back in dictionary order, not in insertion or name order.
		/// </summary>
		public IEnumerator<T> GetEnumerator()
		{
			return _storage.Values.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		#endregion
	}
}
