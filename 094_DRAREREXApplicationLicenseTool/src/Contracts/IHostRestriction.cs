/*
 * Exposes a host with its read-only name, plus a settable restriction state, camera count and
 * MomentQuestAvailability for that host.
 */
using System;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.Application.LicenseTool.Contracts {
    public interface IHostRestriction {
        IHost Host { get; }
        HostRestrictionState State { get; set; }
        String HostName { get; }
        int CameraCount { get; set; }
        MomentQuestAvailability MomentQuestAvailability { get; set; }
    }
}
