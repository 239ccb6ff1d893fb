using System;
using System.Collections.Generic;
using garvito.ngp.BusinessLayer;
using garvito.ngp.BusinessLayer.Archive;
using garvito.ngp.BusinessLayer.Archive.VolumeInformation;

namespace DRAREREX.BusinessLayer.NblServices.Domain.Archive;

/// <summary>
/// The older archive's volume states (IArchive.Volumes.cs): the server's archive volumes are configured and watched on
/// the server (as VolumeFiles and FormatVolume), so no volume health is told here and the rest is not served.
/// </summary>
internal partial class ArchiveImpl
{
	public event EventHandler<VolumeHealthEventArgs> VolumeHealthChanged
	{
		add { }
		remove { }
	}

	public IEnumerable<VolumeStatusInformation> QueryVolumesStatuses(IEnumerable<RemoteFile> volumeFiles) => throw new NotSupportedException();

	public void QueryVolumeStatus(RemoteFile volumeFile, out VolumeStatus status, out double progress) => throw new NotSupportedException();

	public void MountVolume(RemoteFile file) => throw new NotSupportedException();
}
