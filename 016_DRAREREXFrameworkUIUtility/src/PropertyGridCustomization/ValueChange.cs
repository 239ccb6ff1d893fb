namespace DRAREREX.Framework.UI.Utility.PropertyGridCustomization
{
    /// <summary>
    /// Immutable object represents changed value from <see cref="Previous"/> to <see cref="Current"/>
    /// </summary>
    public struct ValueChange
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="current">Current value.</param>
        /// <param name="previous">Previous value.</param>
        public ValueChange(object current, object previous) : this()
        {
            // The struct is meant to be read only, so both values are set once here and never
            // changed.
            Current = current;
            Previous = previous;
        }

        /// <summary>
        /// Gets the current value.
        /// </summary>
        public object Current { get; }

        /// <summary>
        /// Gets the previous value.
        /// </summary>
        public object Previous { get; }
    }
}
