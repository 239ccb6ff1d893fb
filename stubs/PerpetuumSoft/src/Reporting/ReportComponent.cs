// Stand-in for PerpetuumSoft.Reporting.DOM (reporting engine, not served by any registry): an element of a report,
// known by its name.
namespace PerpetuumSoft.Reporting.DOM
{
    public class ReportComponent
    {
        public string Name { get; set; }
    }
}
