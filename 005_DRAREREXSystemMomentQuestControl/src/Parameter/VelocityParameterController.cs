using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ArchivePanel.SearchFragments.MomentQuest.ParameterView;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.System.MomentQuest.Contract.Controller;
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;
using ParameterWrapper = DRAREREX.BusinessLayer.Contracts.IParameter;
namespace DRAREREX.System.MomentQuest.Controllers.Parameter
{
    /// <summary>
    /// Контроллер для параметра Velocity
    /// </summary>
    public class VelocityParameterController : BaseParameterController
    {
        /// <summary>
        /// Экземпляр параметра
        /// </summary>
        readonly BaseObjectVelocityParameter _parameter;

        /// <summary>
        /// Вью для параметра
        /// </summary>
        readonly IOnePickerParameterView _view;

        /// <summary>
        /// Инициализирует <see cref="VelocityParameterController"/>.
        /// </summary>
        /// <param name="parameter">Экземпляр параметра.</param>
        /// <param name="view">Вью.</param>
        /// <param name="corrector">The corrector.</param>
        /// <exception cref="ArgumentNullException">Возникает, если какой-либо переданный элемент равен null</exception>
        public VelocityParameterController(ParameterWrapper parameter, IOnePickerParameterView view, IParameterCorrector corrector)
            : base(view, parameter, corrector)
        {
            _parameter = parameter as BaseObjectVelocityParameter;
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
            _view.ValueChanged -= view_ValueChanged;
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
            return parameter as BaseObjectVelocityParameter != null;
        }

        /// <summary>
        /// Инициализация вьюшки
        /// </summary>
        void initializeView()
        {
            // Speed is shown as a whole percent from 1 to 100, matching the 0.01 to 1 range passed
            // to the helper.
            _view.SetMinMaxConstraints(1, 100);
            setViewProperty();
            // Subscribed after the first fill, so setting the initial value does not write back to
            // the parameter.
            _view.ValueChanged += view_ValueChanged;
        }

        /// <summary>
        /// Обработчик события, изменения значения на вьюшке
        /// </summary>
        /// <param name="sender">Отправитель</param>
        /// <param name="e">Аргументы события</param>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "e", Justification = "Это обработчик события, ни в коем случае нельзя удалять из него параметры")]
        void view_ValueChanged(object sender, EventArgs e)
        {
            // The new speed, for example picker 35 giving 0.35, is used to rebuild the begin and
            // end points from the current ones.
            var points = CalculationVelocityHelper.GetVelocityCoordinates(_parameter.BeginPoint, _parameter.EndPoint, _view.PickerValue / 100f);
            _parameter.SetPoints(points.Key, points.Value);
            Corrector.Correct(_parameter);
            // The picker is refreshed from the corrected points, since the corrector may have
            // changed the speed that was entered.
            setViewProperty();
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
        /// Установка значения на вьюшке
        /// </summary>
        void setViewProperty()
        {
            var velocity = CalculationVelocityHelper.GetVelocity(_parameter.BeginPoint, _parameter.EndPoint);
            // Speed is converted back to a percent and rounded, so 0.347 is shown as 35.
            _view.PickerValue = MathHelper.Round(velocity * 100);
        }
    }
}
