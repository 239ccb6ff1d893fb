namespace DRAREREX.Framework.Utility
{
    /// <summary>
    /// Represents the method that handles key value data event with user defined types.
    /// </summary>
    public delegate void KeyValueDataEventHandler<TKey, TValue>(object sender, KeyValueDataEventArgs<TKey, TValue> e);
}
