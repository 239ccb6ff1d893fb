namespace WixBuilderT4Lib.Qcsv
{
    /// <summary>
    /// Row of wix-properties.qcsv, columns Name, Value32bit, Value64bit: a build property whose value
    /// depends on the platform.
    /// </summary>
    public class QcsvProperty : IQcsvItem
    {
        public string PropertyName { get; private set; }
        public string Value32bitStr { get; private set; }
        public string Value64bitStr { get; private set; }

        public void Init(System.Func<string, string> column)
        {
            PropertyName  = column("Name");
            Value32bitStr = column("Value32bit");
            Value64bitStr = column("Value64bit");
        }
    }
}
