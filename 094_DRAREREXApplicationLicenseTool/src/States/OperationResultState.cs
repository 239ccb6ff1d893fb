using System.Collections.Generic;
using System.Threading.Tasks;
using DRAREREX.Application.LicenseTool.Contracts;
using DRAREREX.Application.LicenseTool.Factory;
using DRAREREX.Application.LicenseTool.Pages;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.WinFormControls.Wizard.Contracts;

namespace DRAREREX.Application.LicenseTool.States
{
    /// <summary>
    /// Last page of an operation, showing its outcome. Next goes back to the mode choice.
    /// </summary>
    internal class OperationResultState : AbstractState<OperationResultPage>
    {
        public OperationResultState(OperationResultPage page, ILicenseBusinessLayerProvider businessLayerProvider, StatesFactory statesFactory)
            : base(page, null, statesFactory, businessLayerProvider)
        {
            Description = StringResources.LicenseTool_OperationResult_Description;
            SetFinishState(true);
        }

        public override ValueTask<IState> GetNextStateAsync()
        {
            return new ValueTask<IState>(StatesFactory.GetChooseLicenseUtilityModeState(null));
        }

        /// <summary>
        /// Shows the status under the header; isOk tells whether the operation succeeded, domainStatus
        /// (after an activation) each node's licence status.
        /// </summary>
        public void SetStatus(string status, string header, bool isOk = true, IEnumerable<NodeLicenseStatus> domainStatus = null)
        {
            Log.Info($"SetStatus - {header}: {status} (succeeded: {isOk})");
            TypedPage.Header = header;
            TypedPage.SetStatus(status, domainStatus);
        }
    }
}
