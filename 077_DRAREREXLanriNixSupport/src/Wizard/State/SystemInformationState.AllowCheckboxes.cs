/*
 * Wizard state for the system information page. Moving forward is allowed from the start. When the
 * user advances, GetNextState takes a snapshot of the page's four check boxes as collection
 * settings and asks the factory for the collecting-logs state.
 */
using DRAREREX.LanriNix.Support.Wizard.Page;
using DRAREREX.Framework.UI.Utility.Wizard.Contracts;

namespace DRAREREX.LanriNix.Support.Wizard.State
{
    public class SystemInformationState : BaseState<SystemInformationPage>
    {
        private readonly SystemInformationPage _page;
        public SystemInformationState(
            SystemInformationPage page,
            IState previousState,
            StateFactory factory)
            : base(page, previousState, factory)
        {
            _page = page;
            // No input on this page needs checking, so the next step is enabled right away.
            SetNextStateAvailability(true);
        }
        public override IState GetNextState()
        {
            // The values are read when the user advances, so late changes to the check boxes still
            // count; the argument order must match the settings constructor.
            var collectionSettings = new CollectionLogsStateSettings(
                TypedPage.AllowObvetixProcessDumpCollection,
                TypedPage.AllowObvetixSystemEventLogCollection,
                TypedPage.AllowSecurityLogCollection,
                TypedPage.AllowSelfAnalyzeDataCollection);
            return Factory.CreateCollectingLogsState(this, collectionSettings);
        }
        /// <summary>
        /// Closes the page only when the abort is not part of closing; when closing is true, this
        /// method does nothing.
        /// </summary>
        public override void AbortProcess(bool closing)
        {
            if (!closing)
                _page.Close();
        }
    }
}
