using DRAREREX.Localization;

namespace DRAREREX.Reporting.Plugin.Templating
{
	/// <summary>
	/// Редактор диапазона выбора даты
	/// </summary>
    public class TimeRangeEditor : PropertyEditorAttribute
    {
        private bool? _isRequired = null;
        /// <summary>
        /// Hides the base IsRequired with its own storage; setting it through a
        /// PropertyEditorAttribute reference changes a different field.
        /// </summary>
        public new bool IsRequired
        {
            get { return _isRequired ?? false; }
            set { _isRequired = value; }
        }
        public new bool IsRequiredSet
        {
            get { return _isRequired != null; }
        }
        /// <summary>
        /// Создаёт новый атрибут, определяющий тип редактора как "Диапазон дат".
        /// </summary>
        public TimeRangeEditor()
        {
            TemplateName = "TimeRange";
        }
    }
}
