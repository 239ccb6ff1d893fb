using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.Contracts.MediaSource;

namespace garvito.ngp.BusinessLayer
{
    /// <summary>
    /// The older root's archive statistics that the host status commands read (119 GetHostStatusInfoCommand,
    /// GetCameraStatusInfoCommand).
    /// </summary>
    public partial interface IArchive
    {
        /// <summary>How the archive works now: not at all, or with or without errors.</summary>
        WorkloadState GetWorkloadState();

        /// <summary>
        /// Adds the camera's record rate (bytes per second) and the size of its record (bytes) in this archive, of
        /// the video channel and the tracking sources given.
        /// </summary>
        void GetCameraRecordRateAndSize(ref long recBytesRate, ref long recSizeBytes, ICamera camera,
            IGrabberChannel videoChannel, IEnumerable<IVmdaSource> trackingSources);
    }
}
