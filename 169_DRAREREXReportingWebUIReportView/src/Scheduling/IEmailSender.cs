/*
 * Contract for emailing recipients a subject and body with file attachments.
 */
namespace DRAREREX.Reporting.WebUI.ReportViewer.Scheduling
{
    public interface IEmailSender
    {
        void Send(string[] emailAddresses, string subject, string body, string attachFilePath);

        /// <summary>
        /// Overload that takes several attachment paths at once.
        /// </summary>
        void Send(string[] emailAddresses, string subject, string body, string[] attachFilePaths);
    }
}
