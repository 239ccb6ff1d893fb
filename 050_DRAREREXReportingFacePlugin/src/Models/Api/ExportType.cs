namespace DRAREREX.Reporting.FacePlugin.Models.Api 
{ 
 
    /// <summary> 
    /// Типы формирования отчета по найденным лицам 
    /// </summary> 
    public enum ExportType 
    { 
        /// <summary> 
        /// Текущий запрос 
        /// </summary> 
        Current, 
         
        /// <summary> 
        /// Страницы запроса 
        /// </summary> 
        Pages, 
         
        /// <summary> 
        /// Все лица 
        /// </summary> 
        All 
    } 
}
