namespace DRAREREX.Framework.Utility
{
    /// <summary>
    /// Represents the method that handles data event with user defined type.
    /// </summary>
    public delegate void DataEventHandler<TData>(object sender, DataEventArgs<TData> e);
}
