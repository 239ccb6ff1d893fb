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
    /// Контроллер для параметра <see cref="DirectionParameter"/>
    /// </summary>
    public class DirectionParameterController : BaseParameterController
    {
        /// <summary>
        /// Экземпляр параметра
        /// </summary>
        readonly DirectionParameter _parameter;
        /// <summary>
        /// Вью для параметра
        /// </summary>
        readonly IDirectionParameterView _view;

        DirectionConverter _converter;


        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="parameter">Параметр.</param>
        /// <param name="view">Вью для параметра.</param>
        /// <param name="corrector">The corrector.</param>
        /// <param name="converter">Конвертер.</param>
        /// <exception cref="ArgumentNullException">Возникает, если какой-либо переданный элемент равен null</exception>
        public DirectionParameterController(ParameterWrapper parameter, IDirectionParameterView view, IParameterCorrector corrector, DirectionConverter converter)
            : base(view, parameter, corrector)
        {
            // Any parameter that is not a DirectionParameter makes this null, and the check below
            // throws.
            _parameter = parameter as DirectionParameter;
            _parameter.ArgumentNotNull("_parameter");
            _converter = converter.ArgumentNotNull("converter");
            _view = view.ArgumentNotNull("view");
            _view.Click += view_Click;
            // The view is filled from the current sectors before the parameter subscription, so
            // the initial load does not go through the change handler.
            setDirection();
            _parameter.PropertyChanged += parameter_PropertyChanged;
        }

        /// <summary>
        /// Поддерживает ли контроллер заданный параметр
        /// </summary>
        /// <param name="parameter">Параметр</param>
        /// <returns>True/False</returns>
        public static bool IsSupported(ParameterWrapper parameter)
        {
            return parameter as DirectionParameter != null;
        }

        /// <summary>
        /// Высвобождает все ресурсы занимаемые экземпляром 
        /// </summary>
        public override void Dispose()
        {
            _parameter.PropertyChanged -= parameter_PropertyChanged;
            _view.Click -= view_Click;
            base.Dispose();
        }

        /// <summary>
        /// Обработчик события, щелчка по кнопке в вью
        /// </summary>
        /// <param name="sender">Отправитель.</param>
        /// <param name="e">Аргументы события.</param>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "e", Justification = "Это обработчик события, ни в коем случае нельзя удалять из него параметры")]
        void view_Click(object sender, EventArgs e)
        {
            // The selected buttons are turned into a list of angle sectors, one per button; with
            // no buttons pressed the list is empty.
            _parameter.Sectors = _converter.ConvertOrientationToAngle(_view.Orientation);
        }

        /// <summary>
        /// Обработчик события, изменения в параметре
        /// </summary>
        /// <param name="sender">Отправитель</param>
        /// <param name="e">Аргументы.</param>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "e", Justification = "Это обработчик события, ни в коем случае нельзя удалять из него параметры")]
        void parameter_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            setDirection();
        }

        /// <summary>
        /// Установка значений на вью
        /// </summary>
        void setDirection()
        {
            // Only sectors that exactly match a button's range, within the converter's tolerance,
            // light that button; other sector shapes are not shown.
            _view.Orientation = _converter.ConvertAnglesToOrientation(_parameter.Sectors);
        }
    }
}
