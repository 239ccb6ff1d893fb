/*
 * Archive load data for a host: a WorkloadState per IArchive plus a total state, with Clone
 * returning the same interface.
 */
using System.Collections.Generic;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.DeviceInfo
{
    public interface IHostRarelyChangedData
    {
        IDictionary<IArchive, WorkloadState> ArchivesStatus { get; set; }

        WorkloadState TotalArchiveState { get; set; }

        IHostRarelyChangedData Clone();
    }
}
