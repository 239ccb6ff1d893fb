using System;


namespace DRAREREX.Intellect.Auto.Models
{
    /// <summary>
    /// Мапинг действия оператора
    /// </summary>
    public class ActionOperatorLogs
    {
        /// <summary>
        /// Действия
        /// </summary>
        public string Action { get; set; }

        /// <summary>
        /// Перевод действия
        /// </summary>
        public string DisplayName { get; set; }
    }
}
