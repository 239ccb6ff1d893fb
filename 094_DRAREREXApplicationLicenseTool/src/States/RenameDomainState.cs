using System.Threading.Tasks;
using DRAREREX.Application.LicenseTool.Contracts;
using DRAREREX.Application.LicenseTool.Factory;
using DRAREREX.Application.LicenseTool.Pages;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.WinFormControls.Wizard.Contracts;

namespace DRAREREX.Application.LicenseTool.States
{
    /// <summary>
    /// Takes the domain's new name; Next renames the domain and shows the outcome.
    /// </summary>
    internal class RenameDomainState : AbstractState<RenameDomainPage>
    {
        public RenameDomainState(RenameDomainPage page, IState previousState, ILicenseBusinessLayerProvider businessLayerProvider, StatesFactory statesFactory)
            : base(page, previousState, statesFactory, businessLayerProvider)
        {
            Description = StringResources.LicenseTool_RenameDomainDescription;
        }

        public override async ValueTask<IState> GetNextStateAsync()
        {
            var domainName = TypedPage.DomainName;
            // A failed rename is logged by DoAsync and keeps this page.
            return await DoAsync<IState>(() => renameDomain(domainName), StringResources.LicenseTool_RenameDomainOption) ?? this;
        }

        private IState renameDomain(string domainName)
        {
            BusinessLayerProvider.RenameDomain(domainName);
            var operationResultState = StatesFactory.GetOperationResultState();
            operationResultState.SetStatus(StringResources.LicenseTool_RenameDomainStatusOk, StringResources.LicenseTool_RenameDomainResultHeader);
            return operationResultState;
        }
    }
}
