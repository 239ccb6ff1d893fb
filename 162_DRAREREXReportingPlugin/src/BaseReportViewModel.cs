namespace DRAREREX.Reporting.Plugin
{
    /// <summary>
    /// The model a report hands out for its saved settings view; the base report fills nothing in.
    /// </summary>
    public class BaseReportViewModel
    {
    }
}
