namespace DRAREREX.Framework.Utility
{
    /// <summary>
    /// A value that can be read at any time and watched: a subscriber gets the current value at
    /// once and then every new one.
    /// </summary>
    public interface IObservableValue<out T> : IObservable<T>
    {
        T Value { get; }
    }
}
