using System;
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.Contracts.MediaSource;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.BusinessLayer.NblServices.Domain.Archive;

internal partial class ArchiveImpl
{
	/// <summary>
	/// The server tells no workload of an archive (its statistics give the volumes' figures, not one state).
	/// </summary>
	public WorkloadState GetWorkloadState() => throw new NotSupportedException();

	/// <summary>
	/// The server tells no record rate or record size of one camera in an archive.
	/// </summary>
	public void GetCameraRecordRateAndSize(ref long recBytesRate, ref long recSizeBytes, ICamera camera,
		IGrabberChannel videoChannel, IEnumerable<IVmdaSource> trackingSources) => throw new NotSupportedException();
}
