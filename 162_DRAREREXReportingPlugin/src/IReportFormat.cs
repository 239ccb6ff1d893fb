namespace DRAREREX.Reporting.Plugin
{
    /// <summary>
    /// An output format of a report: the name it is stored and chosen under, and the file extension.
    /// </summary>
    public interface IReportFormat
    {
        string Name { get; }

        string Extension { get; }
    }
}
