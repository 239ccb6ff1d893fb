namespace DRAREREX.Reporting.WorkTime.Code
{
    /// <summary> Выбранный шаблон </summary>
    public enum ReportPerpetuumTemplate
    {    
        /// <summary> Стандартный </summary>
        Standart = 1,

        /// <summary> Шаблон с заголовком </summary>
        WithHeader = 2
    }
}
