/*
 * Turns the working mode chosen on the page into the next wizard state by asking the states
 * factory for the matching state, passing itself as the previous state along with the business
 * layer provider.
 */
using System.Threading.Tasks;
using DRAREREX.Application.BackupTool.Contracts;
using DRAREREX.Application.BackupTool.Pages;

namespace DRAREREX.Application.BackupTool.States
{
    using Factory;

    internal class ChooseModeState : AbstractState<ChooseModePage>
    {

        #region Constructor

        public ChooseModeState(ChooseModePage page, IState previousState,
          IBackupBusinessLayerProvider businessLayerProvider, StatesFactory statesFactory)
          : base(page, previousState, statesFactory, businessLayerProvider)
        {
            // Next is enabled from the start because any selection, even an unhandled one, yields
            // some state.
            SetNextStateAvailability(true);
        }

        #endregion

        #region Methods

        public override ValueTask<IState> GetNextStateAsync()
        {
            IState result;

            switch (TypedPage.GetWorkingMode())
            {
                case WorkingMode.Revert:
                    result = StatesFactory.GetRevertState(this, BusinessLayerProvider);
                    break;
                case WorkingMode.RevertShd:
                    result = StatesFactory.GetRevertShdState(this, BusinessLayerProvider);
                    break;
                case WorkingMode.Backup:
                    result = StatesFactory.GetBackupState(this, BusinessLayerProvider, false);
                    break;
                case WorkingMode.Restore:
                    result = StatesFactory.GetRestoreState(this, BusinessLayerProvider);
                    break;
                case WorkingMode.Rename:
                    result = StatesFactory.GetRenameWarningState(this, BusinessLayerProvider);
                    break;
                // A mode not handled above returns this same state, so pressing Next leaves the
                // wizard on the mode page.
                default:
                    result = this;
                    break;
            }

            // The choice is synchronous, so the result is wrapped in an already completed
            // ValueTask.
            return new ValueTask<IState>(result);

        }

        #endregion
    }
}
