namespace DRAREREX.Reporting.Plugin
{
    /// <summary>
    /// A report of a plug-in: its name (the key rules are stored under), output format and the
    /// view data its parameter editor reads.
    /// </summary>
    public interface IReport
    {
        string Name { get; }

        IReportFormat Format { get; }

        object AdditionalViewData { get; }

        bool IsMultiFilesReport { get; }

        void Generate(System.IO.Stream stream, IReportFormat reportFormat, System.DateTime generateDate);

        System.Collections.Generic.IEnumerable<string> GenerateMultipleFiles(IReportFormat reportFormat, System.DateTime generateDate, string filePathPrefix);
    }
}
