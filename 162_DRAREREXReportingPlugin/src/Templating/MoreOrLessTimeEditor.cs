using DRAREREX.Localization;

namespace DRAREREX.Reporting.Plugin.Templating
{
    /// <summary>
    /// React: 23.11.2013 Редактор диапазона выбора даты - больше или меньш
    /// </summary>
    public class MoreOrLessTimeEditor : PropertyEditorAttribute
    {

        /// <summary>
        /// Создаёт новый атрибут, определяющий тип редактора как "Больше или меьше дата.".
        /// </summary>
        public MoreOrLessTimeEditor()
        {
            // Must match the name of the editor template used for the before-or-after time choice.
            TemplateName = "MoreOrLessTime";
        }
    }
}
