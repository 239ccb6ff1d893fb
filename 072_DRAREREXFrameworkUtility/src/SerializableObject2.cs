using System.Runtime.Serialization;

namespace DRAREREX.Framework.Utility
{
    /// <summary>
    /// Base of the objects that save and load themselves through one Serialize(StreamingInfo)
    /// method. The runtime's serialization reaches it through GetObjectData and the
    /// (SerializationInfo, StreamingContext) constructor; a caller with a store of its own passes a
    /// StreamingInfo as the context's state, and then no SerializationInfo is needed.
    /// </summary>
    [Serializable]
    public abstract class SerializableObject2 : ISerializable
    {
        protected SerializableObject2()
        {
        }

        /// <summary>
        /// Loads the object: every value is read in Serialize, so constructors of derived types
        /// have nothing left to assign.
        /// </summary>
        protected SerializableObject2(SerializationInfo info, StreamingContext context)
        {
            Serialize(getStreamingInfo(info, context, false));
        }

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            Serialize(getStreamingInfo(info, context, true));
        }

        /// <summary>
        /// Derived types call the base first, then write or read their own values.
        /// </summary>
        protected virtual void Serialize(StreamingInfo info)
        {
        }

        /// <summary>
        /// The entry that holds the version of the given type's values, so that each level of a
        /// class chain keeps its own.
        /// </summary>
        public static string GetVersionEntry(Type type)
        {
            return type.Name + "_version";
        }

        private static StreamingInfo getStreamingInfo(SerializationInfo info, StreamingContext context, bool isSaving)
        {
            if (context.Context is StreamingInfo streamingInfo)
            {
                return streamingInfo;
            }
            // No enclosing object hands a data version down here: an object that keeps no version
            // of its own writes and reads every entry it knows (types that version themselves set
            // Version in Serialize).
            return new StreamingInfo
            {
                IsSaving = isSaving,
                Version = int.MaxValue,
                Info = new RuntimeSerializationInfo(info)
            };
        }

        /// <summary>
        /// The runtime's SerializationInfo as an ISerializationInfo.
        /// </summary>
        private sealed class RuntimeSerializationInfo : ISerializationInfo
        {
            private readonly SerializationInfo _info;

            public RuntimeSerializationInfo(SerializationInfo info)
            {
                _info = info ?? throw new ArgumentNullException(nameof(info));
            }

            public void AddValue<T>(string name, object value)
            {
                _info.AddValue(name, value, typeof(T));
            }

            /// <summary>
            /// A missing entry, a null one or one of another type gives the provider's value.
            /// </summary>
            public T TryGetValue<T>(string name, Func<T> defaultValueProvider)
            {
                foreach (SerializationEntry entry in _info)
                {
                    if (entry.Name == name)
                    {
                        object value;
                        try
                        {
                            value = _info.GetValue(name, typeof(T));
                        }
                        catch (InvalidCastException)
                        {
                            return defaultValueProvider();
                        }
                        return value is T typedValue ? typedValue : defaultValueProvider();
                    }
                }
                return defaultValueProvider();
            }
        }
    }
}
