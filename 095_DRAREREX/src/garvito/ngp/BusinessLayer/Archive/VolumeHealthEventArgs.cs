using System;

namespace garvito.ngp.BusinessLayer.Archive
{
    /// <summary>
    /// Tells that the health of one of the archive's volumes changed (111 ArchiveVolumesStateObserver then asks the
    /// volumes' statuses again).
    /// </summary>
    public class VolumeHealthEventArgs : EventArgs
    {
        public VolumeHealthEventArgs(RemoteFile volumeFile)
        {
            VolumeFile = volumeFile;
        }

        public RemoteFile VolumeFile { get; private set; }
    }
}
