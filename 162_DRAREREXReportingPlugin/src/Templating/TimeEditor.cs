using System;
using DRAREREX.Localization;

namespace DRAREREX.Reporting.Plugin.Templating
{
    /// <summary>
    /// Редактор времени
    /// </summary>
    public class TimeEditor : Attribute, ITemplatedProperty
    {
        /// <summary>
        /// Duplicates the nullable required flag of PropertyEditorAttribute, because this class
        /// derives straight from Attribute.
        /// </summary>
        private bool? _isRequired = null;
        public bool IsRequired
        {
            get { return _isRequired ?? false; }
            set { _isRequired = value; }
        }
        public bool IsRequiredSet
        {
            get { return _isRequired != null; }
        }
        /// <summary>
        /// Создаёт новый атрибут, определяющий тип редактора как "Время".
        /// </summary>
        public TimeEditor()
        {
            // Must match the name of the editor template used for time.
            TemplateName = "Time";
        }

        /// <summary>
        /// Ключ словаря, используемый для получения содержимого из <c>ViewData</c>, например 
        /// для выбора значения из списка и его заполнения. 
        /// Если свойство не указано, то вместо <c>ViewData</c> используется 
        /// соответствующее свойство модели.
        /// </summary>
        public virtual string ViewDataKey { get; set; }
        /// <summary>
        /// Имя шаблона, которое будет использовано для построения редактора.
        /// </summary>
        /// <see cref="ITemplatedProperty"/>
        /// <seealso cref="ITemplatedProperty.TemplateName"/>
        public virtual string TemplateName { get; set; }
    }
}
