/*
 * Wraps one settable string, Data, as a view model.
 */
namespace DRAREREX.Reporting.WebUI.ReportViewer.ViewModels
{
    public class MembershipUserGrid
    {
        public string Data
        {
            get;
            set;
        }
    }
}
