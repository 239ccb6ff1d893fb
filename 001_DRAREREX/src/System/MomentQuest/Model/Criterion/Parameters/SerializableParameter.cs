using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.Utility;
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.Serialization;

namespace DRAREREX.System.MomentQuest.Model.Criterion.Parameters
{
    /// <summary>
    /// Сериализуемый параметр критерия
    /// </summary>
    [Serializable]
    public abstract class SerializableParameter : SerializableObject, IParameter, INotifyPropertyChanged
    {
        /// <summary>
        /// Элемент. Включен
        /// </summary>
        private const string ENTRY_ENABLED = "enabled";

        /// <summary>
        /// Элемент. Видимость
        /// </summary>
        private const string ENTRY_VISIBLE = "visible";

        /// <summary>
        /// Элемент. Порядковый номер
        /// </summary>
        private const string ORDER_NUMBER = "orderNumber";

        /// <summary>
        /// Значение по умолчанию. Включен
        /// </summary>
        private const bool DEFAULT_ENABLED = false;

        /// <summary>
        /// Значение по умолчанию. Видимость
        /// </summary>
        private const bool DEFAULT_VISIBILITY = false;

        /// <summary>
        /// Включен
        /// </summary>
        [Serialize(ENTRY_ENABLED)]
        private bool _enabled;

        /// <summary>
        /// Свойство видимости параметра на форме редактирования критерия
        /// </summary>
        [Serialize(ENTRY_VISIBLE)]
        private bool _isVisible;

        /// <summary>
        /// Порядковый номер параметра
        /// </summary>
        [Serialize(ORDER_NUMBER)]
        private int _orderNumber;

        ///<summary> Инициализирует экземпляр класса SerializableParameter </summary>
        protected SerializableParameter()
        {
            // A new parameter is disabled and hidden until a caller sets these.
            _enabled = DEFAULT_ENABLED;
            _isVisible = DEFAULT_VISIBILITY;
        }

        ///<summary> Инициализирует экземпляр класса SerializableParameter </summary>
        ///<param name="info">Объект, хранящий сериализованные данные объекта.</param>
        ///<param name="context">Объект, содержащий источник и назначение сериализованных данных.</param>
        protected SerializableParameter(SerializationInfo info, StreamingContext context) : base(info, context, Framework.Utility.VersionCheck.LESS_OR_EQUAL)
        {
        }

        /// <summary>
        /// Включен
        /// </summary>
        public bool Enabled
        {
            get => _enabled;
            set
            {
                // Unlike the derived setters, this raises PropertyChanged even when the value is
                // unchanged.
                _enabled = value;
                OnPropertyChanged(() => Enabled);
            }
        }

        /// <summary>
        /// Свойство видимости параметра на форме редактирования критерия
        /// </summary>
        public bool IsVisible
        {
            get => _isVisible;
            set
            {
                // Raises PropertyChanged on every assignment, including one with the same value.
                _isVisible = value;
                OnPropertyChanged(() => IsVisible);
            }
        }

        /// <summary>
        /// Порядковый номер параметра
        /// </summary>
        public int OrderNumber
        {
            get => _orderNumber;
            // OrderNumber raises no change notification, so listeners are not told when it
            // changes.
            set => _orderNumber = value;
        }

        /// <summary>
        /// Событие изменения
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Вызывает событие PropertyChanged с аргументом, который содержит имя свойства, переданноео в качестве аргумента.
        /// </summary>
        /// <param name="propertyName">Название изменившегося свойства</param>
        protected void OnPropertyChanged(string propertyName)
        {
            // The handler is copied first, so an unsubscribe between the null check and the call
            // cannot leave a null delegate. A null or empty name raises nothing.
            var handler = PropertyChanged;
            if (handler != null && !string.IsNullOrEmpty(propertyName))
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Вызывает событие PropertyChanged с аргументом, который содержит имя свойства, переданноео в качестве аргумента.
        /// </summary>
        /// <typeparam name="T">Тип свойства</typeparam>
        /// <param name="expression">Лямбда-выражение свойства</param>
        protected void OnPropertyChanged<T>(Expression<Func<T>> expression)
        {
            // The lambda body must be a plain member access such as () => Enabled. Any other body
            // makes the cast yield null, and reading Member then throws NullReferenceException.
            var propertyName = (expression.Body as MemberExpression).Member.Name;
            OnPropertyChanged(propertyName);
        }

        /// <summary>
        /// Вызывает событие PropertyChanged с условным именем свойства "_"
        /// </summary>
        protected void OnPropertyChanged()
        {
            // Listeners receive "_" instead of a real property name, so they cannot tell which
            // property changed.
            OnPropertyChanged("_");
        }
    }
}
