/*
 * Base for wrappers around one IDL configuration value, tracking whether a value has been set. The
 * Value setter marks the wrapper Initialized. GetObjectData writes the value under a single key
 * only when it is set. When that key is absent, the serialization constructor logs a warning and
 * stays uninitialized, so an empty part round-trips as empty.
 */
using System;
using System.Runtime.Serialization;
using Ch.Elca.Iiop.Idl;
using garvito.ngp.Common;
using garvito.ngp.Common.Logging;

namespace GuiClient.Backup.Wrappers
{
    [Serializable]
    public class ObjectConfigPartWrapperBase<T> : ISerializable where T : IIdlEntity
    {
        private bool _initialized;
        public bool Initialized { get { return _initialized; } }
        
        private T _value;
        public T Value { get { return _value; }
            protected set { _value = value; _initialized = true; }
        }

        private const string ITEM_NAME = "Value";

        protected ObjectConfigPartWrapperBase() {}

        public ObjectConfigPartWrapperBase(T source)
        {
            Value = source;
            _initialized = true;
        }

        public ObjectConfigPartWrapperBase(SerializationInfo info, StreamingContext context)
        {
            try
            {
                Value = (T)info.GetValue(ITEM_NAME, typeof(T));
                _initialized = true;
            }
            catch (SerializationException ex)
            {
                Log.Warn("Object can't be initialized without {0} item. Info: {1}", ITEM_NAME, ex.Message);
            }
        }

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (Initialized) info.AddValue(ITEM_NAME, Value, typeof(T));
        }

        /// <summary>
        /// Builds a RelativeNamesConverter from the name itself and returns the unqualified form;
        /// any exception returns the input unchanged.
        /// </summary>
        protected string TryUnqualify(string source)
        {
            try
            {
                var converter = new RelativeNamesConverter(source);
                return converter.Unqualify(source);
            }
            catch (Exception)
            {
                return source;
            }            
        }

        /// <summary>
        /// Works the same way per element, so a failing name keeps its original text without
        /// affecting the others. The result keeps the input's length and order.
        /// </summary>
        protected string[] TryUnqualify(string[] source)
        {
            var result = new string[source.Length];
            for (int i = 0; i < source.Length; i++)
            {
                try
                {
                    var converter = new RelativeNamesConverter(source[i]);
                    result[i] = converter.Unqualify(source[i]);
                }
                catch (Exception)
                {
                    result[i] = source[i];
                }
            }
            return result;
        }
    }
}
