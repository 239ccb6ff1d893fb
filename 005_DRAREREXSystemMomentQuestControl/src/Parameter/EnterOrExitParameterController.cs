using System;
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
    /// Контроллер для параметра <see cref="EnterOrExitParameter"/>
    /// </summary>
    public class EnterOrExitParameterController : BaseParameterController
    {
        /// <summary>
        /// Экземпляр параметра
        /// </summary>
        readonly EnterOrExitParameter _parameter;
        /// <summary>
        /// Вью для параметра
        /// </summary>
        readonly ITwoRadioButtonView _view;

        /// <summary>
        /// Инициализирует <see cref="EnterOrExitParameterController"/>.
        /// </summary>
        /// <param name="parameter">Экземпляр параметра.</param>
        /// <param name="view">Вью.</param>
        /// <param name="corrector">The corrector.</param>
        /// <exception cref="ArgumentNullException">Возникает, если какой-либо переданный элемент равен null</exception>
        public EnterOrExitParameterController(ParameterWrapper parameter, ITwoRadioButtonView view, IParameterCorrector corrector)
            : base(view, parameter, corrector)
        {
            // The as cast yields null for any other parameter type, and the next line turns that
            // into an ArgumentNullException rather than a later NullReferenceException.
            _parameter = parameter as EnterOrExitParameter;
            _parameter.ArgumentNotNull("_parameter");
            _view = view.ArgumentNotNull("view");
            // Only the view-to-parameter direction is wired here; this controller does not listen
            // to the parameter, so changes made elsewhere to IsEnter or IsExit do not reach the
            // view.
            _view.ValueChanged += view_ValueChanged;
            _view.FirstTitle = Res.StringResources.EnterOrAppearParameterController_Enter;
            _view.SecondTitle = Res.StringResources.ExitOrDisappearParameterController_Exit;
            // Called after the titles are set, so the view shows both labels and the current flags
            // when it first appears.
            setValuesToView();
        }

        /// <summary>
        /// Поддерживает ли контроллер заданный параметр
        /// </summary>
        /// <param name="parameter">Параметр</param>
        /// <returns>True/False</returns>
        public static bool IsSupported(ParameterWrapper parameter)
        {
            return parameter as EnterOrExitParameter != null;
        }

        /// <summary>
        /// Высвобождает все ресурсы занимаемые экземпляром 
        /// </summary>
        public override void Dispose()
        {
            _view.ValueChanged -= view_ValueChanged;
            base.Dispose();
        }

        /// <summary>
        /// Установка значение на вьюшке
        /// </summary>
        private void setValuesToView()
        {
            _view.FirstValue = _parameter.IsEnter;
            _view.SecondValue = _parameter.IsExit;
        }

        /// <summary>
        /// Обработчик события изменения значения на вьюшке
        /// </summary>
        /// <param name="sender">Отправиель</param>
        /// <param name="e">Аргументы события</param>
        void view_ValueChanged(object sender, EventArgs e)
        {
            // Both flags are copied on every change, because a single ValueChanged event does not
            // say which radio button moved.
            _parameter.IsEnter = _view.FirstValue;
            _parameter.IsExit = _view.SecondValue;
        }
    }
}
