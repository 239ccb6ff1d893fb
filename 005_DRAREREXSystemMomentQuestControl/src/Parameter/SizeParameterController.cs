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
    /// Контроллер для основного размера объекта
    /// </summary>
    public class SizeParameterController : BaseParameterController
    {
        /// <summary>
        /// Экземпляр параметра
        /// </summary>
        readonly BaseObjectSizeParameter _parameter;

        /// <summary>
        /// Вью для параметра
        /// </summary>
        readonly ITwoPickerParameterView _view;

        /// <summary>
        /// Инициализирует <see cref="SizeParameterController"/>.
        /// </summary>
        /// <param name="parameter">Экземпляр параметра.</param>
        /// <param name="view">Вью.</param>
        /// <param name="corrector">The corrector.</param>
        /// <exception cref="ArgumentNullException">Возникает, если какой-либо переданный элемент равен null</exception>
        public SizeParameterController(ParameterWrapper parameter, ITwoPickerParameterView view, IParameterCorrector corrector)
            : base(view, parameter, corrector)
        {
            // Only BaseObjectSizeParameter and its subclasses pass; IsSupported applies the same
            // test so a factory can check before constructing.
            _parameter = parameter as BaseObjectSizeParameter;
            _parameter.ArgumentNotNull("_parameter");
            _view = view.ArgumentNotNull("view");
            _parameter.PropertyChanged += parameter_PropertyChanged;
            initializeView();
        }

        /// <summary>
        /// Высвобождает все ресурсы занимаемые экземпляром 
        /// </summary>
        public override void Dispose()
        {
            _parameter.PropertyChanged -= parameter_PropertyChanged;
            _view.FirstValueChanged -= view_FirstValueChanged;
            _view.SecondValueChanged -= view_SecondValueChanged;
            base.Dispose();
        }

        /// <summary>
        /// Поддерживает ли контроллер заданный параметр
        /// </summary>
        /// <param name="parameter">Параметр</param>
        /// <returns>True/False</returns>
        public static bool IsSupported(ParameterWrapper parameter)
        {
            return parameter as BaseObjectSizeParameter != null;
        }

        /// <summary>
        /// Обработчик события, изменения в параметре
        /// </summary>
        /// <param name="sender">Отправитель</param>
        /// <param name="e">Аргументы события</param>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "e", Justification = "Это обработчик события, ни в коем случае нельзя удалять из него параметры")]
        void parameter_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            setValuesToView();
        }

        /// <summary>
        /// Установка значения на вьюшке
        /// </summary>
        void setValuesToView()
        {
            // Width and height are fractions of the frame, shown as whole percents: 0.254 becomes
            // 25, and 0.255 rounds to even as 26.
            _view.FirstPickerValue = (int)Math.Round(_parameter.Rectangle.Width * 100f);
            _view.SecondPickerValue = (int)Math.Round(_parameter.Rectangle.Height * 100f);
        }

        /// <summary>
        /// Инициализация вьюшки
        /// </summary>
        void initializeView()
        {
            // Both pickers allow 1 to 100 percent, so a size of zero or more than the full frame
            // cannot be entered.
            _view.SetMinMaxConstraints(1, 100, 1, 100);
            // The values are set before the change handlers are attached, so this initial load
            // does not write back into the parameter.
            setValuesToView();
            _view.FirstTitle = Res.StringResources.SizeParameterController_WidthPickerTitle;
            _view.SecondTitle = Res.StringResources.SizeParameterController_HeightPickerTitle;
            _view.FirstValueChanged += view_FirstValueChanged;
            _view.SecondValueChanged += view_SecondValueChanged;
        }

        /// <summary>
        /// Обработчик события, изменения значения на вьюшке
        /// </summary>
        /// <param name="sender">Отправитель</param>
        /// <param name="e">Аргументы события</param>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "e", Justification = "Это обработчик события, ни в коем случае нельзя удалять из него параметры")]
        void view_SecondValueChanged(object sender, EventArgs e)
        {
            // The helper rebuilds the rectangle from the new height, for example 40 becoming 0.4;
            // the corrector then adjusts the result, and the parameter's PropertyChanged sends the
            // corrected size back to the pickers.
            _parameter.Rectangle = CalculationSizeHelper.GetRectangleIfHeightChanged(_parameter.Rectangle, (float)_view.SecondPickerValue / 100f);
            Corrector.Correct(_parameter);
        }

        /// <summary>
        /// Обработчик события, изменения значения на вьюшке
        /// </summary>
        /// <param name="sender">Отправитель</param>
        /// <param name="e">Аргументы события</param>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "e", Justification = "Это обработчик события, ни в коем случае нельзя удалять из него параметры")]
        void view_FirstValueChanged(object sender, EventArgs e)
        {
            _parameter.Rectangle = CalculationSizeHelper.GetRectangleIfWidthChanged(_parameter.Rectangle, (float)_view.FirstPickerValue / 100f);
            Corrector.Correct(_parameter);
        }
    }
}
