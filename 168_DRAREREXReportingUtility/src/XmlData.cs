namespace DRAREREX.Reporting.Utility
{
    /// <summary>
    /// A single value handed to a report template as a data source of its own (for example the product version).
    /// </summary>
    public class XmlData<T>
    {
        public XmlData(T value)
        {
            Value = value;
        }

        public T Value { get; private set; }
    }
}
