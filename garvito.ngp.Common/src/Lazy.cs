using System;

namespace garvito.ngp.Common
{
    /// <summary>A value made by its factory on first use of Value, once, also when several threads ask at the same time.</summary>
    public class Lazy<T>
    {
        private readonly object _lock = new object();
        private Func<T> _factory;
        private T _value;

        public Lazy(Func<T> factory)
        {
            _factory = factory;
        }

        public T Value
        {
            get
            {
                lock (_lock)
                {
                    if (_factory != null)
                    {
                        _value = _factory();
                        _factory = null;
                    }
                    return _value;
                }
            }
        }

        /// <summary>True once the value has been made.</summary>
        public bool IsAcquired
        {
            get
            {
                lock (_lock)
                {
                    return _factory == null;
                }
            }
        }
    }
}
