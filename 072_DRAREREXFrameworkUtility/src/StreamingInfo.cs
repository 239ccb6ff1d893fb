namespace DRAREREX.Framework.Utility
{
    /// <summary>
    /// Writes or reads one value in place of the plain Serialize calls, for a value type the store
    /// does not hold as it is (V3.Serialize keeps a Vector3 as a V3).
    /// </summary>
    public delegate void StreamingSerializer<T>(StreamingInfo info, string name, ref T value);

    /// <summary>
    /// Where the values of a SerializableObject2 go to or come from: the one Serialize method of
    /// the object both saves and loads, and each call here writes the value when IsSaving is set
    /// and reads it back into the same variable otherwise. Version is a field, so that the
    /// object can serialize it in place and test it afterwards.
    /// </summary>
    public class StreamingInfo
    {
        public int Version;

        public bool IsSaving { get; set; }

        /// <summary>
        /// The store of the named values.
        /// </summary>
        public ISerializationInfo Info { get; set; }

        /// <summary>
        /// The values go to or from the server's native messages, whose converters (038's MapBlConverter) take the
        /// model's own types, so the custom serializers, which turn them into runtime-serializable forms, are not used.
        /// </summary>
        public bool IsNative { get; set; }

        /// <summary>
        /// A missing entry loads as default(T).
        /// </summary>
        public void Serialize<T>(string name, ref T value)
        {
            Serialize(name, ref value, () => default(T));
        }

        public void Serialize<T>(string name, ref T value, T defaultValue)
        {
            Serialize(name, ref value, () => defaultValue);
        }

        /// <summary>
        /// The provider runs only when the entry is missing on load; a null provider gives
        /// default(T).
        /// </summary>
        public void Serialize<T>(string name, ref T value, Func<T> defaultValueProvider)
        {
            if (IsSaving)
            {
                Info.AddValue<T>(name, value);
            }
            else
            {
                value = Info.TryGetValue(name, defaultValueProvider ?? (() => default(T)));
            }
        }

        /// <summary>
        /// Hands the value to the serializer when there is one.
        /// </summary>
        public void Serialize<T>(string name, ref T value, StreamingSerializer<T> serializer, Func<T> defaultValueProvider = null)
        {
            if (serializer != null && !IsNative)
            {
                serializer(this, name, ref value);
            }
            else
            {
                Serialize(name, ref value, defaultValueProvider);
            }
        }

        /// <summary>
        /// For properties: returns the value, as saved or as loaded, to be assigned back.
        /// </summary>
        public T SerializeProperty<T>(string name, T value, StreamingSerializer<T> serializer = null)
        {
            Serialize(name, ref value, serializer, null);
            return value;
        }

        public T SerializeProperty<T>(string name, T value, T defaultValue, StreamingSerializer<T> serializer = null)
        {
            Serialize(name, ref value, serializer, () => defaultValue);
            return value;
        }
    }
}
