/*
 * Shows the result page after a backup taken before a server rename. It marks itself as not a
 * finishing state and enables Next, which leads to the rename step.
 */
namespace DRAREREX.Application.BackupTool.States
{
    using System.Threading.Tasks;

    using DRAREREX.Application.BackupTool.Contracts;
    using DRAREREX.Application.BackupTool.Factory;
    using DRAREREX.Application.BackupTool.Pages;

    internal class BackupResultForRenameState : OperationResultState
    {
        public BackupResultForRenameState(OperationResultPage page, IState previousState, StatesFactory statesFactory, IBackupBusinessLayerProvider businessLayerProvider, IState unfinishedState = null)
            : base (page, statesFactory, businessLayerProvider, previousState, true)
        {
            SetFinishState(false);
            SetNextStateAvailability(true);
        }

        public override ValueTask<IState> GetNextStateAsync()
        {
            // The rename state receives PreviousState rather than this result state as its
            // predecessor, so this result page is left out of that link.
            return new ValueTask<IState>(StatesFactory.GetRenameState(PreviousState, BusinessLayerProvider));
        }
    }
}
