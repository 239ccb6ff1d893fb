/*
 * Contract that publishes a set of report files into a set of target folders.
 */
namespace DRAREREX.Reporting.WebUI.ReportViewer.Scheduling
{
    public interface IReportToFolderPublisher
    {
        void Publish(string[] reportFiles, string[] targetFolders);
    }
}
