/*
 * Final wizard state, on the finish page. It marks itself as the finish state and disables Next
 * and Previous, and it does not override how the next state is chosen.
 */
using DRAREREX.Framework.UI.Utility.Wizard.Contracts;
using DRAREREX.LanriNix.Support.Wizard.Page;

namespace DRAREREX.LanriNix.Support.Wizard.State
{
	/// <summary>
	/// Состояние завершения
	/// </summary>
	public class FinishState : BaseState<FinishPage>
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="page">FinishPage</param>
        /// <param name="previousState">IState</param>
        /// <param name="factory">StateFactory</param>
		public FinishState(FinishPage page, IState previousState, StateFactory factory)
			: base(page, previousState, factory)
		{
			SetFinishState(true);
			SetNextStateAvailability(false);
			SetPreviousStateAvailability(false);
		}
	}
}
