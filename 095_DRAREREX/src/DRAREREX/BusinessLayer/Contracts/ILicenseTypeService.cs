/*
 * Reports which licensed features are available as a set of boolean flags. InitializeAsync is a
 * separate asynchronous setup step. LicenseTypeChanged signals a change in license type to
 * subscribers that read these flags.
 */
using System;
using System.Threading.Tasks;

namespace DRAREREX.BusinessLayer.Contracts
{
    public interface ILicenseTypeService : IDisposable
	{
		event EventHandler LicenseTypeChanged;

		Task InitializeAsync();

		bool IsCrossOneLineAvailable { get; }
		bool IsMultiDomainConnectionAvailable { get; }
		bool IsMultiServerConnection { get; }
		bool IsMacrosAvailable { get; }
		bool IsVideoWallAvailable { get; }
		bool IsLDAPAvailable { get; }
		bool IsArchiveReplicationAvailable { get; }
		bool IsFaceAndLPRSearchAvailable { get; }
        bool IsVMDASearchAvailable { get; }
		bool IsTimeCompressorAvailable { get; }
		bool IsTagNTrackAvailable { get; }
		bool IsStorageVolumeEncryptionAvailable { get; }
		bool IsStorageVolumeProtectionAvailable { get; }
	}
}
