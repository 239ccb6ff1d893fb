/*
 * Implements IInstallationPackageProviderProxy with async methods that never await. They return a
 * newly constructed CheckPackageAvailabilityResponse and an empty string, and they never invoke
 * progressAction or observe the token.
 */
using DRAREREX.BusinessLayer.Contracts.Services;
using System;
using System.Threading.Tasks;

namespace DRAREREX.BusinessLayer.NblServices.DummyImplementation
{
	using global::System.Threading;
	using Norvivio.Bl.Package;

	public class DummyInstallationPackageProviderProxy : IInstallationPackageProviderProxy
	{
		public async Task<CheckPackageAvailabilityResponse> CheckPackageAvailabilityAsync(CancellationToken token = default)
		{
			return new CheckPackageAvailabilityResponse();
		}

		public async Task<string> DownloadInstallerPackageAsync(CheckPackageAvailabilityResponse package, Action<int> progressAction, CancellationToken token = default)
		{
			return string.Empty;
		}
	}
}
