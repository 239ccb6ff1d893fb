using System.Collections.Generic;
using System.Diagnostics;
namespace DRAREREX.Reporting.Plugin.Templating
{
    /// <summary>
    /// Исходя из наших реалкций на View и стандартной модели списков не 
    /// получается. Используем эту независымую модель
    /// </summary>
    [DebuggerDisplay("SelectTreeItem:Name={Name},Text={Text},Value={Value},Selected={Selected}")]
    public class SelectTreeItem2
    {
        /// <summary>
        /// Дополнительный атрибут для описательной части элемента
        /// </summary>
        public Dictionary<string, string> a_attr { get; set; }
        /// <summary>
        /// Lowercase names match the JSON keys the tree control on the page reads.
        /// </summary>
        public Dictionary<string, bool> state { get; set; }

        /// <summary>
        /// Typed object so it can hold either a child list or a boolean flag in JSON.
        /// </summary>
        public object children { get; set; }
        public string id { get; set; }
        /// <summary>
        /// Значение пункта
        /// </summary>
        public string text { get; set; }
            public string type { get; set; }
    }
}
