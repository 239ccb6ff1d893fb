using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ArchivePanel.SearchFragments.MomentQuest.ParameterView;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.System.MomentQuest.Contract.Controller;
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;
using ParameterWrapper = DRAREREX.BusinessLayer.Contracts.IParameter;
using Res = DRAREREX.Framework.UI.LocalizableResources;
namespace DRAREREX.System.MomentQuest.Controllers.Parameter
{
    /// <summary>
    /// Контроллер для длительности <see cref="DurationParameter"/>
    /// </summary>
    public class DurationParameterController : BaseParameterController
    {
        /// <summary>
        /// Максимальный параметр для секунд и минут
        /// </summary>
        const int MAX_PARAMETER = 59;

        /// <summary>
        /// Минимальный параметр для секунд
        /// </summary>
        const int MIN_SECONDS_PARAMETER = 1;

        /// <summary>
        /// Минимальный параметр для минут
        /// </summary>
        const int MIN_MINUTES_PARAMETER = 0;

        /// <summary>
        /// Экземпляр параметра
        /// </summary>
        readonly DurationParameter _parameter;

        /// <summary>
        /// Вью для параметра
        /// </summary>
        readonly ITwoPickerParameterView _view;

        /// <summary>
        /// Верхние ограничения
        /// </summary>
        bool _isLimitOn;

        /// <summary>
        /// Инициализирует <see cref="DurationParameterController"/>.
        /// </summary>
        /// <param name="parameter">Экземпляр параметра.</param>
        /// <param name="view">Вью.</param>
        /// <param name="corrector">The corrector.</param>
        /// <exception cref="ArgumentNullException">Возникает, если какой-либо переданный элемент равен null</exception>
        public DurationParameterController(ParameterWrapper parameter, ITwoPickerParameterView view, IParameterCorrector corrector)
            : base(view, parameter, corrector)
        {
            _parameter = parameter as DurationParameter;
            _parameter.ArgumentNotNull("_parameter");
            _view = view.ArgumentNotNull("view");
            initializeView();
            _parameter.PropertyChanged += parameter_PropertyChanged;
        }

        /// <summary>
        /// Высвобождает все ресурсы занимаемые экземпляром 
        /// </summary>
        public override void Dispose()
        {
            _view.FirstValueChanged -= view_ValueChanged;
            _view.SecondValueChanged -= view_ValueChanged;
            _parameter.PropertyChanged -= parameter_PropertyChanged;
            base.Dispose();
        }

        /// <summary>
        /// Поддерживает ли контроллер заданный параметр
        /// </summary>
        /// <param name="parameter">Параметр</param>
        /// <returns>True/False</returns>
        public static bool IsSupported(ParameterWrapper parameter)
        {
            return parameter as DurationParameter != null;
        }

        /// <summary>
        /// Обработчик события, изменения в параметре
        /// </summary>
        /// <param name="sender">Отправитель</param>
        /// <param name="e">Аргументы события</param>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "e", Justification = "Это обработчик события, ни в коем случае нельзя удалять из него параметры")]
        void parameter_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            setViewProperty();
        }

        /// <summary>
        /// Инициализация вьюшки
        /// </summary>
        void initializeView()
        {
            // The first picker holds seconds from 1 to 59 and the second minutes from 0 to 59, so
            // the shortest duration that can be entered is 1 second.
            _view.SetMinMaxConstraints(MIN_SECONDS_PARAMETER, MAX_PARAMETER, MIN_MINUTES_PARAMETER, MAX_PARAMETER);
            // Marks the clamped state so the else-branch below knows that the wide limits still
            // need to be set.
            _isLimitOn = true;
            setViewProperty();
            _view.FirstTitle = Res.StringResources.DurationParameterController_SecondPickerTitle;
            _view.SecondTitle = Res.StringResources.DurationParameterController_MinutesPickerTitle;
            _view.FirstValueChanged += view_ValueChanged;
            _view.SecondValueChanged += view_ValueChanged;
        }

        /// <summary>
        /// Установка значения на вьюшке
        /// </summary>
        void setViewProperty()
        {
            // Only the Seconds and Minutes parts of the TimeSpan are shown; hours and days in the
            // duration do not appear.
            _view.FirstPickerValue = _parameter.Duration.Seconds;
            _view.SecondPickerValue = _parameter.Duration.Minutes;
        }

        /// <summary>
        /// Обработчик события, изменения значения на вьюшке
        /// </summary>
        /// <param name="sender">Отправитель</param>
        /// <param name="e">Аргументы события</param>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "e", Justification = "Это обработчик события, ни в коем случае нельзя удалять из него параметры")]
        void view_ValueChanged(object sender, EventArgs e)
        {
            setParameterProperty(_view.FirstPickerValue, _view.SecondPickerValue);
        }

        /// <summary>
        /// Установка значения на вьюшке
        /// </summary>
        /// <param name="seconds">Секунды</param>
        /// <param name="minutes">Минуты</param>
        void setParameterProperty(int seconds, int minutes)
        {
            // Seconds past 59 carry into the next minute: 1:60 becomes 2:00.
            if (seconds >= 60)
            {
                minutes++;
                seconds = 0;
            }

            // Seconds below zero borrow a minute: 3:-1 becomes 2:59.
            if (seconds < 0)
            {
                seconds = MAX_PARAMETER;
                minutes--;
            }

            // At either end, 59:59 or 0:01 and below, the seconds picker is clamped back to 1 to
            // 59; in between, seconds are left unbounded so they can roll past 59 or below 0 and
            // be carried here.
            if (minutes >= MAX_PARAMETER && seconds >= MAX_PARAMETER || minutes <= MIN_MINUTES_PARAMETER && seconds <= MIN_SECONDS_PARAMETER)
            {
                _view.SetMinMaxConstraints(MIN_SECONDS_PARAMETER, MAX_PARAMETER, MIN_MINUTES_PARAMETER, MAX_PARAMETER);
                _isLimitOn = true;
            }
            else if (_isLimitOn)
            {
                // The limits are only widened on the change out of the clamped state, so
                // SetMinMaxConstraints is not called again on every edit.
                _view.SetMinMaxConstraints(int.MinValue, int.MaxValue, MIN_MINUTES_PARAMETER, MAX_PARAMETER);
                _isLimitOn = false;
            }

            // The constructor takes days, hours, minutes and seconds in that order; minutes go
            // above the 0 to 59 picker limit only through the carry above.
            _parameter.Duration = new TimeSpan(0, 0, minutes, seconds);
            Corrector.Correct(_parameter);
        }
    }
}
