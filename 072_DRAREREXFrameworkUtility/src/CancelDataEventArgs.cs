namespace DRAREREX.Framework.Utility
{
    /// <summary>
    /// Event data carrying one value that a handler may cancel; the raiser reads Cancel after the
    /// handlers ran.
    /// </summary>
    public class CancelDataEventArgs<TData> : DataEventArgs<TData>
    {
        public CancelDataEventArgs(TData data)
            : base(data)
        {
        }

        public bool Cancel { get; set; }
    }
}
