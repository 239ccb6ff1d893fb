// Stand-in for PerpetuumSoft.Reporting.Components (reporting engine, not served by any registry): what a rendered
// report hands out, its document.
using PerpetuumSoft.Reporting.DOM;

namespace PerpetuumSoft.Reporting.Components
{
    public interface IReportSource
    {
        Document Document { get; }
    }
}
