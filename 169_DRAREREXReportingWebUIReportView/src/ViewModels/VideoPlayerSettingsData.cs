/*
 * Holds video player connection settings edited in the admin panel, with labels from AdminPanel
 * resources. Host and port are required. The port is a string, and Range(1, 65535) converts it to
 * a number for the check.
 */
using System;
using DRAREREX.Reporting.Plugin.Attributes;
using System.ComponentModel.DataAnnotations;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.Mvc;


namespace DRAREREX.Reporting.WebUI.ReportViewer.ViewModels
{
    public class VideoPlayerSettingsData
    {
        [LocalizedDisplayName("AdminPanel", "User")]
        public string UserName { get; set; }

        [DataType(DataType.Password)]
        [LocalizedDisplayName("AdminPanel", "Password")]
        public string UserPassword { get; set; }

        [Required]
        [LocalizedDisplayName("AdminPanel", "Host_Web")]
        public string Host { get; set; }

        [Required]
        [Range(1, 65535)]
        [LocalizedDisplayName("AdminPanel", "Port")]
        public string Port { get; set; }
    }
}
