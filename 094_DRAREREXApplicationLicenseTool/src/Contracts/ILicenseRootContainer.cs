/*
 * Extends the base root container with access to a domain manager proxy.
 */
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Services;

namespace DRAREREX.Application.LicenseTool.Contracts
{
    internal interface ILicenseRootContainer : IBaseRootContainer
    {
        IDomainManagerProxy DomainManager { get; }
    }
}
