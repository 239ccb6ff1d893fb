using PerpetuumSoft.Reporting.Components;

namespace DRAREREX.Reporting.Pos.ViewModels
{
    /// <summary>
    /// Представляет модель события (просмотр чека)
    /// </summary>
    public class CheckModel
    {
        /// <summary>
        /// Source
        /// </summary>
        public IReportSource Source { get; set; }
    }
}
