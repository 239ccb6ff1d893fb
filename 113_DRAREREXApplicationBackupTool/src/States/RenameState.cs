using System.IO;
using System.Threading.Tasks;
using DRAREREX.Application.BackupTool.Contracts;
using DRAREREX.Application.BackupTool.Factory;
using DRAREREX.Application.BackupTool.Pages;
using DRAREREX.Application.BackupTool.Restore;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Application.BackupTool.States
{
    /// <summary>
    /// Wizard step that renames this server: the server's backup command, given new_node_name,
    /// writes the configuration under the new node name.
    /// </summary>
    internal class RenameState : AbstractState<RenameServerPage>
    {
        public RenameState(RenameServerPage page, IState previousState, StatesFactory statesFactory, IBackupBusinessLayerProvider businessLayerProvider)
            : base(page, previousState, statesFactory, businessLayerProvider)
        {
        }

        public override async ValueTask<IState> GetNextStateAsync()
        {
            var currentName = TypedPage.CurrentServerName;
            var newName = TypedPage.NewServerName;
            var result = await DoAsync(() => BusinessLayerProvider.CreateBackupProcessor(
                new BackupParameters
                {
                    File = Path.Combine(Path.GetTempPath(), currentName + ".json"),
                    Host = currentName,
                    NewNodeName = newName,
                    UseNgpsh = true
                }).DoWork(), StringResources.BackupTool_Rename_InProgress);

            return StatesFactory.GetOperationResultState(StringResources.BackupTool_RenameServerResultHeader,
                result.IsNullOrEmpty() ? StringResources.BackupTool_RenameServerStatusOk : StringResources.BackupTool_RenameServerStatusFailed + "\n" + result,
                BusinessLayerProvider, false);
        }
    }
}
