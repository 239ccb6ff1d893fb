/*
 * Checks hosts against their licenses and turns each problem into a localized message. The
 * domain-wide check walks every host and records at most one message per host. It tests license
 * status, then existing IP devices, then archive size, and moves to the next host at the first
 * problem. The single-host check is for a planned addition of IP devices: it takes the status from
 * the caller and collects every message into one newline-joined text.
 */
using System;
using System.Collections.Generic;

using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;

using garvito.ngp.BusinessLayer;
using DRAREREX.BusinessLayer.Contracts;
using Norvivio.Bl.License;

namespace DRAREREX.BusinessLayer.Utility
{
	public class LicenseChecker
	{
		public static void CheckLicenseStatusForDomain(IDomain domain, IList<string> localizedErrors)
		{
			Guard.ArgumentNotNull(domain, "domain");

			foreach (IHost host in domain.Hosts)
			{
				// A status read that throws is logged and replaced by the default status, so the
				// validity test below still runs.
				LicenseServiceStatus hostLicenseStatus = getLicenseStatusForHost(host);
				if (!hostLicenseStatus.IsValid())
				{
					localizedErrors.Add(host.Name + " - " + StringResources.LicenseChecking_InvalidLicenseStateFormat(hostLicenseStatus.ToLocalizedString()));
					continue;
				}

				LicenseLimitStatus newIpDevicesCheckResult = host.CheckLicenseForExistingIpDevices();
				if (newIpDevicesCheckResult == LicenseLimitStatus.LimitExceeded)
				{
					localizedErrors.Add(host.Name + ": " + StringResources.LicenseChecking_ExceedingLicenseRestrictions_NotificationText);
					continue;
				}

				LicenseLimitStatus sizeOfExistingArchivesCheckResult = host.CheckLicenseForSizeOfExistingArchives();
				switch (sizeOfExistingArchivesCheckResult)
				{
					case LicenseLimitStatus.CheckError:
						localizedErrors.Add(host.Name + ": " + StringResources.LicenseChecking_ErrorWhileCheckingLicensedSizeOfArchives);
						continue;
					case LicenseLimitStatus.LimitExceeded:
						localizedErrors.Add(host.Name + ": " + StringResources.LicenseChecking_ExceedingLicensedSizeOfArchives_NotificationText);
						break;
				}
			}
		}

		public static bool CheckLicenseStatusForHost(IHost host,
		                                             LicenseServiceStatus hostLicenseStatus,
		                                             int newIpDeviceCount,
		                                             out string localizedErrorText)
		{
			Guard.ArgumentNotNull(host, "host");

			// An invalid status ends the check with that single message, and the device and
			// archive checks are skipped.
			if (!hostLicenseStatus.IsValid())
			{
				localizedErrorText = StringResources.LicenseChecking_InvalidLicenseStateFormat(hostLicenseStatus.ToLocalizedString());
				return false;
			}

			var result = true;
			var errorList = new List<string>();

			// The non-short-circuit &= runs both checks even after the first fails. With too many
			// new devices and too large archives, the text holds two lines and the result is
			// false.
			result &= verifyNewIpDeviceCount(host, newIpDeviceCount, errorList);
			result &= verifySizeOfExistingArchives(host, errorList);
			localizedErrorText = String.Join("\n", errorList.ToArray());
			return result;
		}

		private static bool verifySizeOfExistingArchives(IHost host, List<string> errorList)
		{
			// CheckError and LimitExceeded each add their own message and fail; any other result
			// passes.
			LicenseLimitStatus licenceCheckResult = host.CheckLicenseForSizeOfExistingArchives();
			switch (licenceCheckResult)
			{
				case LicenseLimitStatus.CheckError:
					errorList.Add(StringResources.LicenseChecking_ErrorWhileCheckingLicensedSizeOfArchives);
					return false;
				case LicenseLimitStatus.LimitExceeded:
					errorList.Add(StringResources.LicenseChecking_ExceedingLicensedSizeOfArchives_NotificationText);
					return false;
			}

			return true;
		}

		private static bool verifyNewIpDeviceCount(IHost host, int newIpDeviceCount, List<string> errorList)
		{
			// Only LimitExceeded fails here; any other result of the device check counts as
			// passing.
			LicenseLimitStatus licenceCheckResult = host.CheckLicenseForNewIpDevices(newIpDeviceCount);
			if (licenceCheckResult == LicenseLimitStatus.LimitExceeded)
			{
				errorList.Add(StringResources.LicenseChecking_ExceedingLicenseRestrictions_NotificationText);
				return false;
			}

			return true;
		}

		private static LicenseServiceStatus getLicenseStatusForHost(IHost host)
		{
			try
			{
				return host.LicenseServiceStatus;
			}
			catch (Exception ex)
			{
				const string ERROR_MESSAGE =
					"[LicenseChecker]: Error occurred in getLicenseStatusForHost. The 'Unknown' status will be returned.";
				Guard.RegisterException(ex, ERROR_MESSAGE);

				return default(LicenseServiceStatus);
			}
		}
	}
}
