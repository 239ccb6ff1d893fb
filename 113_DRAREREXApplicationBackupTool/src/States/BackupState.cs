using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using DRAREREX.Application.BackupTool.Contracts;
using DRAREREX.Application.BackupTool.Factory;
using DRAREREX.Application.BackupTool.Pages;
using DRAREREX.Application.BackupTool.Restore;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.Application.BackupTool.States
{
    /// <summary>
    /// Wizard step that backs up each selected server into "&lt;host&gt;.json" in the chosen folder,
    /// with this tool's configuration file beside them: the files RestoreState reads back.
    /// </summary>
    internal class BackupState : AbstractState<BackupPage>
    {
        private readonly bool _forRename;

        public BackupState(BackupPage page, IState previousState, StatesFactory statesFactory, IBackupBusinessLayerProvider businessLayerProvider, bool forRename)
            : base(page, previousState, statesFactory, businessLayerProvider)
        {
            _forRename = forRename;
            SetNextStateAvailability(true);
        }

        public override async ValueTask<IState> GetNextStateAsync()
        {
            var path = TypedPage.Path;
            var servers = TypedPage.Servers.ToList();
            var license = TypedPage.License;
            var result = await DoAsync(() => doBackup(path, servers, license), StringResources.BackupTool_Backup_InProgress);
            var status = result.IsNullOrEmpty() ? StringResources.BackupTool_Backup_OperationResult_Ok : StringResources.BackupTool_Backup_OperationResult_Failed + "\n\n\n" + result;

            // Before a rename the result leads on to the rename step.
            return _forRename
                ? StatesFactory.GetBackupResultForRenameState(this, StringResources.BackupTool_Backup_PageDescription, status, BusinessLayerProvider)
                : StatesFactory.GetOperationResultState(StringResources.BackupTool_Backup_PageDescription, status, BusinessLayerProvider, true);
        }

        private string doBackup(string path, IList<string> servers, bool license)
        {
            var error = string.Empty;
            foreach (var host in servers)
            {
                var processor = BusinessLayerProvider.CreateBackupProcessor(
                    new BackupParameters
                    {
                        File = Path.Combine(path, host + ".json"),
                        Host = host,
                        WorkLicense = license
                    });

                var hostError = processor.DoWork();
                if (!hostError.IsNullOrEmpty())
                {
                    error = hostError;
                }
            }

            var configFile = ServiceLocator.GetInstance<IConfigurationStorage>().FileName;
            FileTransfer.CopyFile(Path.GetFileName(configFile), Path.GetDirectoryName(configFile), path);

            return error;
        }
    }
}
