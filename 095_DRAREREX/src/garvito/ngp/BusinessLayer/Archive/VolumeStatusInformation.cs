using garvito.ngp.BusinessLayer.Archive.VolumeInformation;

namespace garvito.ngp.BusinessLayer.Archive
{
    /// <summary>
    /// The state of one archive volume as the archive reports it (111 ArchiveVolumesStateObserver): the volume's file,
    /// its status, the progress of a format or mount in progress and the share of the volume in use.
    /// </summary>
    public class VolumeStatusInformation
    {
        public VolumeStatusInformation(RemoteFile remoteFile, VolumeStatus status, double progress = 0, double usage = 0)
        {
            RemoteFile = remoteFile;
            Status = status;
            Progress = progress;
            Usage = usage;
        }

        public RemoteFile RemoteFile { get; private set; }

        public VolumeStatus Status { get; private set; }

        public double Progress { get; private set; }

        public double Usage { get; private set; }
    }
}
