using System;
using DRAREREX.Localization;

namespace DRAREREX.Reporting.Plugin.Templating
{
    /// <summary>
    /// Атрибут, определяющий тип редактора - список
    /// </summary>
    public class CheckListWithDescriptionAttribute : PropertyEditorAttribute
    {
        private const string DEFAULT_TEMPLATE_NAME = "CheckListWithDescription";
        /// <summary>
        /// Загружать список позже во время вызова скрипта?
        /// </summary>
        public bool LoadOnDemand { get; set; }
        /// <summary>
        /// Имя метода, который нужно вызвать для загрузки данных
        /// </summary>
        public string LoadOnDemandMethod { get; set; }
        /// <summary>
        /// Имя метода, который нужно вызвать для валидации полей
        /// </summary>
        public string ValidateMethod { get; set; }

        private string _errorLimitMaxSelected;

        public string ValidateDependentField { get; set; }

        public string MethodGetDataForSheduler { get; set; }

        /// <summary>
        /// Специальное отображение, если в списке отображается только один итем
        /// </summary>
        public int MaxCountSelectItem { get; set; }

        /// <summary>
        /// The value is "section,key"; without a comma values[1] is out of range and the getter
        /// throws.
        /// </summary>
        public string ErrorLimitMaxSelected
        {
            get
            {
                // When unset, the "MaxCountSelectColumn" text from "Messages" is used.
                var values = (_errorLimitMaxSelected ?? "Messages,MaxCountSelectColumn").Split(',');
                return SharpShooterMultiLanguage.GetInstance().GetString(values[0], values[1]);
            }
            set { _errorLimitMaxSelected = value; }
        }
        /// <summary>
        /// Сохранять выбор списка
        /// </summary>
        public bool EnableSaveState { get; set; }
        /// <summary>
        /// UslovieVisible, группы данных, 
        /// на основании параметров которых будут видимы или не видимы поля
        /// </summary>
        public string UslovieVisible { get; set; }
        /// <summary>
        /// резервное поле под-ля сообщения
        /// </summary>
        private string _warningMassage { get; set; }
        public string WarningMassage
        {
            get
            {
                // The fallback " , " splits into two single spaces, so an unset message is a
                // lookup of blank keys, trimmed afterwards.
                var values = (_warningMassage ?? " , ").Split(',');
                return SharpShooterMultiLanguage.GetInstance().GetString(values[0], values[1]).Trim();
            }
            set { _warningMassage = value; }
        }
        
        private string _requiredMassage { get; set; }

        public string RequiredMassage
        {
            get
            {
                // Same "section,key" format as WarningMassage, with the same fallback when unset.
                var values = (_requiredMassage ?? " , ").Split(',');
                return SharpShooterMultiLanguage.GetInstance().GetString(values[0], values[1]).Trim();
            }
            set { _requiredMassage = value; }
        }
        /// <summary>
        /// Созадть новый атрибут, определяющий тип редактора как "Расширенный список".
        /// </summary>
        /// <param name="viewDataKey"><see cref="PropertyEditorAttribute.ViewDataKey"/></param>
        public CheckListWithDescriptionAttribute(string viewDataKey)
            : base(DEFAULT_TEMPLATE_NAME)
        {
            // Only this constructor turns EnableSaveState on; the parameterless one leaves it
            // false and ViewDataKey null.
            ViewDataKey = viewDataKey;
            MaxCountSelectItem = 0;
            EnableSaveState = true;
        }

        /// <summary>
        /// Leaves ViewDataKey null, so the editor falls back to the model property.
        /// </summary>
        public CheckListWithDescriptionAttribute()
            : base(DEFAULT_TEMPLATE_NAME)
        {
        }
    }
}
