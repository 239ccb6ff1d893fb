namespace DRAREREX.Reporting.AutoPlugin.ViewModels
{
    /// <summary>
    /// Класс для построения грида на странице.
    /// </summary>
    public class ManageUsersGrid
    {
        /// <summary>
        /// Содержит записи в формате JSON, которые будут отображены в таблице отчета.
        /// </summary>
        public string Data { get; set; }

    }
}
