/*
 * Sends one HTML email with UTF-8 subject and body to all given addresses, attaching every
 * non-empty file path as Base64. SMTP host, port, sender, credentials, SSL and whether to include
 * the body are read from MailConfigurationManager on every call. Failures during the SMTP send are
 * logged and not rethrown, so callers get no signal that delivery failed. The single-path overload
 * just wraps its path in an array.
 */
namespace DRAREREX.Reporting.WebUI.ReportViewer.Scheduling
{
    using System.Linq;
    using System.Text;
    using System.IO;
    using System.Net.Mail;
    using System.Net.Mime;
    using DRAREREX.Logging;
    using DRAREREX.Reporting.Utility;
    using DRAREREX.Reporting.WebUI.ReportViewer.Code;

    public class EmailSender : IEmailSender
    {
        public void Send(string[] emailAddresses, string subject, string body, string attachFilePath)
        {
            Send(emailAddresses, subject, body, new[] {attachFilePath});
        }
        public void Send(string[] emailAddresses, string subject, string body, string[] attachFilePaths)
        {
            Log.Debug("{0} {1} {2} {3}", string.Join("+", emailAddresses), subject, body, string.Join(" ", attachFilePaths));
            using (var message = new MailMessage())
            {
                message.Subject = subject;
                // The addresses are joined with commas because MailAddressCollection.Add accepts a
                // comma-separated list and adds each address.
                var emailTo = string.Join(",", emailAddresses.ToArray());
                message.To.Add(emailTo);
                message.BodyEncoding = Encoding.UTF8;
                message.SubjectEncoding = Encoding.UTF8;
                message.IsBodyHtml = true;

                foreach (var attachFilePath in attachFilePaths)
                {
                    // Null or empty paths are logged and skipped instead of failing the whole
                    // message.
                    if (string.IsNullOrEmpty(attachFilePath))
                    {
                        Log.Error("IsNullOrEmpty {0} file!", attachFilePath);
                        continue;
                    }

                    var attachment = AttachmentHelper.CreateAttachment(
                        attachFilePath, Path.GetFileName(attachFilePath), TransferEncoding.Base64);
                    message.Attachments.Add(attachment);
                }

                // The send is cancelled only when paths were given but none could be attached; an
                // empty path array still sends a message without attachments.
                if(message.Attachments.Count==0 && attachFilePaths.Any())
                {
                    Log.Error("Email sending canceled because it did not attach files!");
                    return;
                }
                try
                {
                    var smtpClient = new SmtpClient();
                    var settings = new MailConfigurationManager();

                    message.From = new MailAddress(settings.Email);

                    smtpClient.Host = settings.Host;
                    smtpClient.Port = settings.Port;
                    smtpClient.DeliveryMethod = SmtpDeliveryMethod.Network;
                    // The timeout is in milliseconds, so 120000 gives the server two minutes.
                    smtpClient.Timeout = 120000;
                    // When AddMailBody is false the message goes out with an empty body, so the
                    // report description is dropped.
                    message.Body = settings.AddMailBody?body:"";

                    smtpClient.Credentials = new System.Net.NetworkCredential(settings.UserName, settings.UserPassword);
                    // ServicePointManager.SecurityProtocol is process-wide, so this assignment
                    // also applies to every other outgoing connection in the process.
                    System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12; //associating the security protool
                    smtpClient.EnableSsl = settings.EnableSSL; //Enable SSL attribute 
                    
                    smtpClient.Send(message);
                }
                catch (SmtpException smtpE)
                {
                    // SMTP errors are logged here; any other exception is logged below together
                    // with its inner exception, which usually holds the network-level cause.
                    Log.Error(smtpE, "Mail sending smtp error.");
                }
                catch (System.Exception e)
                {
                    Log.Error(e, "Mail sending error.");
                    if (e.InnerException != null)
                    {
                        Log.Error(e.InnerException, "Mail sending error InnerException.");
                    }
                }
            }
        }
    }
}
