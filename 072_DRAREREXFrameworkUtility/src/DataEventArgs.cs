namespace DRAREREX.Framework.Utility
{
    /// <summary>
    /// Event data carrying one value of the user defined type.
    /// </summary>
    public class DataEventArgs<TData> : EventArgs
    {
        public DataEventArgs()
        {
        }

        public DataEventArgs(TData data)
        {
            Data = data;
        }

        public TData Data { get; set; }
    }

    /// <summary>
    /// Event data carrying a key and a value of user defined types.
    /// </summary>
    public class KeyValueDataEventArgs<TKey, TValue> : EventArgs
    {
        public KeyValueDataEventArgs(TKey key, TValue value)
        {
            Key = key;
            Value = value;
        }

        public TKey Key { get; }

        public TValue Value { get; }
    }
}
