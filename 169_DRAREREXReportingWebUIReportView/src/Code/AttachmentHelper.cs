using System.Net.Mail;
using System.Net.Mime;
using System.Text;

namespace DRAREREX.Reporting.WebUI.ReportViewer.Code
{
    /// <summary>
    /// Makes a mail attachment of a file under the name the recipient sees, in the transfer encoding given; the
    /// name is written in UTF-8, so report names in any language arrive whole.
    /// </summary>
    public static class AttachmentHelper
    {
        public static Attachment CreateAttachment(string attachmentFile, string displayName, TransferEncoding transferEncoding)
        {
            var attachment = new Attachment(attachmentFile);
            attachment.TransferEncoding = transferEncoding;
            attachment.NameEncoding = Encoding.UTF8;
            attachment.Name = displayName;
            attachment.ContentDisposition.FileName = displayName;
            return attachment;
        }
    }
}
