using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Utility.Wizard;
using DRAREREX.Framework.UI.Utility.Wizard.Contracts;

namespace DRAREREX.LanriNix.Support.Wizard.State
{
	/// <summary>
	/// Базовое состояние
	/// </summary>
	/// <typeparam name="T">Тип страницы</typeparam>
	public class BaseState<T> : AbstractState<T>
        where T : AbstractPage
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="page">page</param>
        /// <param name="previousState">previousState</param>
        /// <param name="factory">factory</param>
        protected BaseState(T page, IState previousState, StateFactory factory)
			: base(page, previousState)
		{
			Factory = factory.ArgumentNotNull(nameof(factory));
		}

		/// <summary>
		/// StateFactory
		/// </summary>
		protected StateFactory Factory { get; private set; }
	}
}
