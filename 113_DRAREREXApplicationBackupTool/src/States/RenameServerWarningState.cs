/*
 * Warning step before a server rename that branches on the page's CreateBackup choice. Without a
 * backup, Next goes straight to the rename state; with one, it goes to a backup state first. This
 * state is the predecessor in both cases.
 */
namespace DRAREREX.Application.BackupTool.States
{
    using System.Threading.Tasks;
    
    using DRAREREX.Application.BackupTool.Contracts;
    using DRAREREX.Application.BackupTool.Factory;
    using DRAREREX.Application.BackupTool.Pages;

    internal class RenameServerWarningState : AbstractState<RenameServerWarningPage>
    {
        public RenameServerWarningState(RenameServerWarningPage page, IState previousState, StatesFactory statesFactory, IBackupBusinessLayerProvider businessLayerProvider)
            : base(page, previousState, statesFactory, businessLayerProvider)
        {
            // Next is enabled from the start because both values of CreateBackup lead to a further
            // state.
            SetNextStateAvailability(true);
        }

        public override ValueTask<IState> GetNextStateAsync()
        {
            if (!TypedPage.CreateBackup)
            {
               return new ValueTask<IState>(StatesFactory.GetRenameState(this, BusinessLayerProvider)); 
            }

            return new ValueTask<IState>(StatesFactory.GetBackupState(this, BusinessLayerProvider, true));
        }
    }
}
