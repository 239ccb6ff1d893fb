namespace DRAREREX.Reporting.AccessManager.Models
{
    /// <summary>
    /// Столбцы результирующих таблиц 
    /// </summary>
    public class Column
    {
         private string _name;
        /// <summary> Имя колонки</summary>
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                // The display name defaults to the first name that is set and is not overwritten
                // by later changes to Name unless it is empty, so setting DisplayName first keeps
                // it.
                if(string.IsNullOrEmpty(DisplayName))
                {
                    DisplayName = value;
                }
                _name = value;
            }
        }
        /// <summary> Отображаеоме имя колонки в Excel</summary>
        public string DisplayName { get; set; }
        /// <summary> Ширина колонки</summary>
        public double Width { get; set; }
        /// <summary> Формат колонки, необходим при записи в Excel</summary>
        public string Format { get; set; }
        /// <summary> Формат колонки, необходим при создании sql запроса при формирований фильтров</summary>
        public string ParseFormat { get; set; }
    }
}
