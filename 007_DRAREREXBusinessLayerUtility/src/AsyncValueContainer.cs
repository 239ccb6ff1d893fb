using System;
using System.Collections.Generic;
using System.Threading;

using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.Utility
{
	/// <summary>
	/// Holds a value that is computed off the calling thread: the first read of Value or a call to
	/// Update runs the getter on a pool thread; until it has run, Value returns the default value.
	/// </summary>
	public class AsyncValueContainer<T>
	{
		private readonly Func<T> _valueGetter;
		private readonly object _lock = new object();
		private T _value;
		private bool _isCreated;
		private bool _isLoading;
		private bool _isUpdateRequested;

		/// <summary>
		/// Raised once, after the getter has returned its first value.
		/// </summary>
		public event EventHandler ValueCreated;

		/// <summary>
		/// Raised after a load that gave a value other than the one held before.
		/// </summary>
		public event EventHandler ValueChanged;

		/// <summary>
		/// Raised after every load, with the loaded value.
		/// </summary>
		public event DataEventHandler<T> ValueLoaded;

		public AsyncValueContainer(Func<T> valueGetter)
			: this(valueGetter, default(T))
		{
		}

		public AsyncValueContainer(Func<T> valueGetter, T defaultValue)
		{
			_valueGetter = valueGetter ?? throw new ArgumentNullException(nameof(valueGetter));
			_value = defaultValue;
		}

		public T Value
		{
			get
			{
				if (!_isCreated)
					Update();
				return _value;
			}
		}

		/// <summary>
		/// Starts a load; a call made while a load runs makes one more load follow it, so the last
		/// change is always read.
		/// </summary>
		public void Update()
		{
			lock (_lock)
			{
				if (_isLoading)
				{
					_isUpdateRequested = true;
					return;
				}
				_isLoading = true;
			}
			ThreadPool.QueueUserWorkItem(_ => load());
		}

		private void load()
		{
			do
			{
				lock (_lock)
					_isUpdateRequested = false;

				try
				{
					var newValue = _valueGetter();
					var isChanged = !EqualityComparer<T>.Default.Equals(_value, newValue);
					var isFirst = !_isCreated;
					_value = newValue;
					_isCreated = true;

					if (isFirst)
						ValueCreated.Call(this);
					if (isChanged)
						ValueChanged.Call(this);
					ValueLoaded.Call(this, newValue);
				}
				catch (Exception ex)
				{
					Log.Error(ex, "[AsyncValueContainer]: value loading failed.");
				}

				lock (_lock)
				{
					if (!_isUpdateRequested)
					{
						_isLoading = false;
						return;
					}
				}
			}
			while (true);
		}
	}
}
