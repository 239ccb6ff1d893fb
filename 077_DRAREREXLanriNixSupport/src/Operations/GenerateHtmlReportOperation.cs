/*
 * A hidden operation that saves its own HtmlReporter's lines to readme.html in
 * Locations.ReportFolder and returns true once Save completes.
 */
using System.IO;
using DRAREREX.LanriNix.Support.Const;

namespace DRAREREX.LanriNix.Support.Operations
{
    public class GenerateHtmlReportOperation : AbstractOperation
    {
        private readonly HtmlReporter _htmlrep;

        public GenerateHtmlReportOperation()
        {
            // Hidden operations raise no start or completion events in OperationsExecuter.
            IsHidden = true;
            _htmlrep = new HtmlReporter();
        }

        protected override bool ExecuteOperation()
        {
            _htmlrep.Save(Path.Combine(Locations.ReportFolder, "readme.html"));
            return true;
        }
    }
}
