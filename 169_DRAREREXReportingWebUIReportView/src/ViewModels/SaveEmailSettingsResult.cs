/*
 * Outcome of saving email settings: a success flag and a message.
 */
#region


#endregion

namespace DRAREREX.Reporting.WebUI.ReportViewer.ViewModels
{
    public class SaveEmailSettingsResult
    {
        public bool Success { get; set; }

        public string Message { get; set; }
    }
}
