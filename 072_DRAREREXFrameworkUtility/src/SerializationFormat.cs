namespace DRAREREX.Framework.Utility
{
    /// <summary>
    /// How SerializeHelper writes and reads an object. Default is the binary formatter; Binary and Xml are the
    /// shorter names of BinaryFormatter and XmlFormatter.
    /// </summary>
    public enum SerializationFormat
    {
        Default,
        BinaryFormatter,
        XmlFormatter,
        Json,
        /// <summary>
        /// The binary formatter's output, gzip-compressed.
        /// </summary>
        Gzip,
        Binary = BinaryFormatter,
        Xml = XmlFormatter
    }
}
