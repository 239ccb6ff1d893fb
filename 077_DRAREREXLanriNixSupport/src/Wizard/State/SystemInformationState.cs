/*
 * First wizard state, on the system information page. Moving on reads the page's blocking flags,
 * turns them into collection settings and asks the factory for the collecting-logs state.
 */
using DRAREREX.Framework.UI.Utility.Wizard.Contracts;
using DRAREREX.LanriNix.Support.Wizard.Page;

namespace DRAREREX.LanriNix.Support.Wizard.State
{
	/// <summary>
	/// Состояние системной информации.
	/// </summary>
	public class SystemInformationState : BaseState<SystemInformationPage>
    {
		/// <summary>
		/// Конструктор
		/// </summary>
		/// <param name="page">SystemInformationPage</param>
		/// <param name="previousState">IState</param>
		/// <param name="factory">StateFactory</param>
		public SystemInformationState(SystemInformationPage page, IState previousState, StateFactory factory)
			: base(page, previousState, factory) { }

        /// <inheritdoc />
        public override IState GetNextState()
        {
            // Each blocking flag is inverted into an allow flag. For example,
            // SecurityLogCollectionBlocking true gives AllowSecurityLogCollection false.
            bool allowObvetixProcessDumpCollection = !Page.ObvetixProcessDumpCollectionBlocking;
            bool allowObvetixSystemEventLogCollection = !Page.ObvetixSystemEventLogCollectionBlocking;
            bool allowSecurityLogCollection = !Page.SecurityLogCollectionBlocking;
            bool allowSelfAnalyzeDataCollection = !Page.SelfAnalyzeDataCollectionBlocking;
            // All four arguments are bool, so they must stay in the constructor's order; a swap
            // still compiles but enables the wrong collection.
            var settings = new CollectionLogsStateSettings(
                allowObvetixProcessDumpCollection, allowObvetixSystemEventLogCollection,
                allowSecurityLogCollection, allowSelfAnalyzeDataCollection);

            return Factory.CreateCollectingLogsState(this, settings);
        }
    }
}
