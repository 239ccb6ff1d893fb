namespace DRAREREX.Framework.Utility
{
    /// <summary>
    /// A store of named values for StreamingInfo: the runtime's SerializationInfo, or another
    /// format (the map storage messages).
    /// </summary>
    public interface ISerializationInfo
    {
        /// <summary>
        /// Stores the value as a T.
        /// </summary>
        void AddValue<T>(string name, object value);

        /// <summary>
        /// The provider runs when the store has no value of that name.
        /// </summary>
        T TryGetValue<T>(string name, Func<T> defaultValueProvider);
    }
}
