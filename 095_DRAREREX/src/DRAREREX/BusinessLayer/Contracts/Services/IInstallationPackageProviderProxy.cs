/*
 * Installer contract: the availability response from the first call feeds the download, which
 * reports integer progress through a callback and returns a string.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Norvivio.Bl.Package;

namespace DRAREREX.BusinessLayer.Contracts.Services
{
    public interface IInstallationPackageProviderProxy
    {
        Task<CheckPackageAvailabilityResponse> CheckPackageAvailabilityAsync(CancellationToken token = default);
        Task<String> DownloadInstallerPackageAsync(CheckPackageAvailabilityResponse package, Action<int> progressAction, CancellationToken token = default);
    }
}
