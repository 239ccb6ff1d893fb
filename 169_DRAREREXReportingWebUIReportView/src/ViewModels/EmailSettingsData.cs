/*
 * Holds SMTP mail settings edited in the admin panel, with localized labels from AdminPanel
 * resources. Data annotations require the host and user name and limit the port to 1–65535.
 */
using System;
using DRAREREX.Reporting.Plugin.Attributes;
using System.ComponentModel.DataAnnotations;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.Mvc;

namespace DRAREREX.Reporting.WebUI.ReportViewer.ViewModels
{
    public class EmailSettingsData
    {
        /// <summary>
        /// The local part is runs of letters and digits joined by _, -, . or +, ending in letters
        /// or digits. After the @ come word-character labels and a 2–6 letter top-level part. An
        /// empty value is not checked by RegularExpression.
        /// </summary>
        [ RegularExpression("^(([A-Za-z0-9]+_+)|([A-Za-z0-9]+\\-+)|([A-Za-z0-9]+\\.+)|([A-Za-z0-9]+\\++))*[A-Za-z0-9]+@((\\w+\\-+)|(\\w+\\.))*\\w{1,63}\\.[a-zA-Z]{2,6}$")]
        [LocalizedDisplayName("AdminPanel", "Email")]
        public string Email { get; set; }

        [Required]
        [LocalizedDisplayName("AdminPanel", "User")]
        public string UserName { get; set; }
        
        [DataType(DataType.Password)]
        [LocalizedDisplayName("AdminPanel", "Password")] 
        public string UserPassword { get; set; }

        [Required]
        [LocalizedDisplayName("AdminPanel", "SMTP_Host")]
        public string Host { get; set; }

        [Range(1, 65535)]
        [LocalizedDisplayName("AdminPanel", "SMTP_Port")]
        public int Port { get; set; }

        [Required]
        [LocalizedDisplayName("AdminPanel", "EnableSSL")]
        public bool EnableSSL { get; set; }

        [Required]
        [LocalizedDisplayName("AdminPanel", "AddMailBody")]
        public bool AddMailBody { get; set; }
        
    }
}
