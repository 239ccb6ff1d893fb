using System;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ArchivePanel.SearchFragments.MomentQuest.ParameterView;
using DRAREREX.System.MomentQuest.Contract.Controller;
using DRAREREX.System.MomentQuest.Contract.VideoChannel.Parameter;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.BaseUtils;
using ParameterWrapper = DRAREREX.BusinessLayer.Contracts.IParameter;
namespace DRAREREX.System.MomentQuest.Controllers.Parameter
{
    /// <summary>
    /// Базовый класс для всех контроллеров параметров
    /// </summary>
    public abstract class BaseParameterController : IParameterController
    {
        /// <summary>
        /// Экземпляр параметра
        /// </summary>
        readonly ParameterWrapper _parameter;

        /// <summary>
        /// Корректор параметра
        /// </summary>
        protected readonly IParameterCorrector Corrector;

        /// <summary>
        /// Событие, говорящее о том что вью запрашивает его удаление
        /// </summary>
        public event EventHandler RemoveRequested;

        /// <summary>
        /// Инициализирует <see cref="BaseParameterController"/>.
        /// </summary>
        /// <param name="parameter">Экземпляр параметра.</param>
        /// <param name="view">Вью.</param>
        /// <param name="corrector">The corrector.</param>
        /// <exception cref="ArgumentNullException">Возникает, если какой-либо переданный элемент равен null</exception>
        protected BaseParameterController(IParameterView view, ParameterWrapper parameter, IParameterCorrector corrector)
        {
            // ArgumentNotNull throws for a null argument and returns it otherwise, so each field
            // is assigned and checked in one step; all three must be non-null before the view
            // subscription below.
            _parameter = parameter.ArgumentNotNull("parameter");
            View = view.ArgumentNotNull("view");
            Corrector = corrector.ArgumentNotNull("corrector");
            // The view is held for the controller's whole life; Dispose must remove this handler,
            // or the view keeps the controller reachable and can still raise removal for it.
            View.RemoveRequested += view_RemoveRequested;
        }

        /// <summary>
        /// Вью контроллера параметра для поиска по миту
        /// </summary>
        public IParameterView View { get; private set; }

        /// <summary>
        /// Параметр, с которым работает контроллер
        /// </summary>
        public ParameterWrapper Parameter
        {
            get
            {
                return _parameter;
            }
        }

        /// <summary>
        /// Высвобождает все ресурсы занимаемые экземпляром 
        /// </summary>
        public virtual void Dispose()
        {
            // Subclasses unsubscribe their own handlers first and then call this, so the shared
            // view handler is removed last.
            View.RemoveRequested -= view_RemoveRequested;
        }

        /// <summary>
        /// Обработчик события, говорящего о том что вью запрашивает его удаление
        /// </summary>
        /// <param name="sender">Отправитель</param>
        /// <param name="e">Аргументы события</param>
        private void view_RemoveRequested(object sender, EventArgs e)
        {
            onRemoveRequested();
        }

        /// <summary>
        /// Генерирование события, говорящее о том что вью запрашивает его удаление
        /// </summary>
        private void onRemoveRequested()
        {
            // The delegate is copied to a local so that a subscriber removed between the check and
            // the call cannot cause a null invocation.
            var handler = RemoveRequested;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
