/*
 * Carries the data for a roles grid as one string.
 */
namespace DRAREREX.Reporting.WebUI.ReportViewer.ViewModels
{
    public class RoleGrid
    {
        public string Data { get; set; }
    }
}
