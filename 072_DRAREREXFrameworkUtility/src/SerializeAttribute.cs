namespace DRAREREX.Framework.Utility
{
    /// <summary>
    /// Marks a field that SerializableObject writes and reads by itself under the given entry name.
    /// MinVersion is the data version that first carried the entry: data of an older version is
    /// read without it, and the field keeps the value its constructor gave.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = false)]
    public sealed class SerializeAttribute : Attribute
    {
        public SerializeAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public int MinVersion { get; set; }

        /// <summary>
        /// The type the value is stored as, when not the field's own (an enum stored as an int).
        /// </summary>
        public Type Type { get; set; }
    }
}
