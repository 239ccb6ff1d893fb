using System;
using DRAREREX.Localization;

namespace DRAREREX.Reporting.Plugin.Templating
{
	/// <summary>
	/// Атрибут определяет свойство как редактируемое пользователем.
	/// Свойство должно быть объявлено как <see cref="TagParameter"/> или иметь его наследника.
	/// </summary>
	public class PropertyEditorAttribute : Attribute, ITemplatedProperty
	{
		/// <summary>
		/// Template names picked through TemplateName; an editor view of the same name has to
		/// exist.
		/// </summary>
		public const string String = "StringParameter";
		public const string Integer = "Int32Parameter";
		public const string Double = "DoubleParameter";
		public const string Boolean = "Boolean";
		public const string Hidden = "HiddenParameter";
		public const string BooleanWithInt32 = "BooleanWithInt32";

        /// <summary>
        /// Kept nullable so IsRequiredSet can tell "explicitly false" from "never set"; IsRequired
        /// still reads false in both cases.
        /// </summary>
        private bool? _isRequired = null;
		public bool IsRequired
		{
			get { return _isRequired ?? false;}
			set { _isRequired = value;}
		}
        private string _textAfterInputFiled;
        private string _textDescription;
		public bool IsRequiredSet
		{
			get { return _isRequired != null; }
		}
		/// <summary>
		/// The public constructor leaves TemplateName null and IsVisibleInSheduler false; only the
		/// protected one sets them.
		/// </summary>
		public PropertyEditorAttribute()
		{ }
		/// <summary>
		/// Создаёт новый атрибут для задания типа редактора в шаблоне.
		/// </summary>
		/// <param name="templateName"><see cref="TemplateName"/></param>
		protected PropertyEditorAttribute(string templateName)
		{
			TemplateName = templateName;
			IsVisibleInSheduler = true;
		}
		/// <summary>
		/// Разрешено ли пользователю вводить данные в поле.
		/// </summary>
		public virtual bool IsEditable { get; set; }
		/// <summary>
		/// Имя свойства, от значения которомого зависит текущее свойство.
		/// </summary>
		public virtual string DependOn { get; set; }
		/// <summary>
		/// Ключ объ| значение, используемый для получения содержимого из <c>ViewData</c>, например 
		/// для выбора значения из списка и его заполнения. 
		/// Если свойство не указано, то вместо <c>ViewData</c> используется 
		/// соответствующее свойство модели.
		/// </summary>
		public virtual string ViewDataKey { get; set; }
     
        /// <summary>
		/// Имя шаблона, которое будет использовано для построения редактора.
		/// </summary>
		public virtual string TemplateName { get; set; }
        public string TextAfterInputFiled
        {
            get { return _textAfterInputFiled; }
            // The setter stores the localized text from the "Shared" section, not the key, so the
            // getter never returns the raw key.
            set {
                _textAfterInputFiled = SharpShooterMultiLanguage.GetInstance().GetString("Shared", value);
            }
        }
        public string TextDescription
        {
            get { return _textDescription; }
            set
            {
                // Same as TextAfterInputFiled, but looked up in the "Messages" section.
                _textDescription = SharpShooterMultiLanguage.GetInstance().GetString("Messages", value);
            }
        }
        public bool VisibleInAutoReportsOnly { get; set; }
        public bool IsVisibleInSheduler { get; set; }
    }
}
