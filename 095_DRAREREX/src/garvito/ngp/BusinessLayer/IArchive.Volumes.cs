using System;
using System.Collections.Generic;
using garvito.ngp.BusinessLayer.Archive;
using garvito.ngp.BusinessLayer.Archive.VolumeInformation;

namespace garvito.ngp.BusinessLayer
{
    /// <summary>
    /// The older archive's volume states (111 ArchiveVolumesStateObserver, ArchiveVolumePropertyDescriptorCreator):
    /// the health changes of its volumes, their statuses, and mounting a volume.
    /// </summary>
    public partial interface IArchive
    {
        event EventHandler<VolumeHealthEventArgs> VolumeHealthChanged;

        IEnumerable<VolumeStatusInformation> QueryVolumesStatuses(IEnumerable<RemoteFile> volumeFiles);

        void QueryVolumeStatus(RemoteFile volumeFile, out VolumeStatus status, out double progress);

        void MountVolume(RemoteFile file);
    }
}
