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
    /// Контроллер для параметра ObjectType
    /// </summary>
    public class ObjectTypeParameterController : BaseParameterController
    {
        /// <summary>
        /// Экземпляр параметра
        /// </summary>
        readonly ObjectTypeParameter _parameter;
        /// <summary>
        /// Вью для параметра
        /// </summary>
        readonly IObjectTypeParameterView _view;

        /// <summary>
        /// Инициализирует <see cref="ObjectTypeParameterController"/>.
        /// </summary>
        /// <param name="parameter">Экземпляр параметра.</param>
        /// <param name="view">Вью.</param>
        /// <param name="corrector">The corrector.</param>
        /// <exception cref="ArgumentNullException">Возникает, если какой-либо переданный элемент равен null</exception>
        public ObjectTypeParameterController(ParameterWrapper parameter, IObjectTypeParameterView view, IParameterCorrector corrector)
            : base(view, parameter, corrector)
        {
            _parameter = parameter as ObjectTypeParameter;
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
            return parameter as ObjectTypeParameter != null;
        }

        /// <summary>
        /// Инициализация вьюшки
        /// </summary>
        void initializeView()
        {
            // Filled before subscribing, so the initial setting of ObjectType does not trigger a
            // write back.
            setViewProperty();
            _view.ValueChanged += view_ValueChanged;
        }

        /// <summary>
        /// Установка значения на вьюшке
        /// </summary>
        void setViewProperty()
        {
            _view.ObjectType = _parameter.ObjectType;
        }

        /// <summary>
        /// Обработчик события, изменения значения на вьюшке
        /// </summary>
        /// <param name="sender">Отправитель</param>
        /// <param name="e">Аргументы события</param>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "e", Justification = "Это обработчик события, ни в коем случае нельзя удалять из него параметры")]
        void view_ValueChanged(object sender, EventArgs e)
        {
            // The corrector runs after every type change; any adjustment it makes returns to the
            // view through PropertyChanged.
            _parameter.ObjectType = _view.ObjectType;
            Corrector.Correct(_parameter);
        }

        /// <summary>
        /// Обработчик события, изменения в параметре
        /// </summary>
        /// <param name="sender">Отправитель</param>
        /// <param name="e">Аргументы события</param>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "e", Justification = "Это обработчик события, ни в коем случае нельзя удалять из него параметры")]
        void parameter_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Every property change refreshes the view, whichever property changed.
            setViewProperty();
        }
    }
}
