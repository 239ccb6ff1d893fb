using System.Collections.Generic;
using System.Diagnostics;

namespace DRAREREX.Reporting.Plugin.Templating
{
    /// <summary>
    /// Исходя из наших реалкций на View и стандартной модели списков не 
    /// получается. Используем эту независымую модель
    /// </summary>
    [DebuggerDisplay("SelectListItem:Name={Name},Text={Text},Value={Value},Selected={Selected}")]
    public class SelectListItem2
    {
        /// <summary>
        /// Дополнительный атрибут для описательной части элемента
        /// </summary>
        public Dictionary<string, string> a_attr { get; set; }

        /// <summary>
        /// Выбран ли элемент списка ?
        /// </summary>
        public bool Selected { get; set; }
                /// <summary>
        /// Значение пункта
        /// </summary>
        public string Text { get; set; }
        /// <summary>
        /// Идентификатор пункта
        /// </summary>
		public string Value1 { get; set; }
		/// <summary>
		/// Second identifier carried alongside Value1 for items that need two keys.
		/// </summary>
		public string Value2 { get; set; }
    }
}
