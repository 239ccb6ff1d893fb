using System.Collections.Generic;
using Norvivio.Bl.License;

namespace DRAREREX.Application.LicenseTool.Contracts
{
    /// <summary>
    /// How a node takes part in domain licensing.
    /// </summary>
    public enum HostRestrictionState
    {
        Disabled,
        UpgradeOnly,
        Enabled,
        // The names the provider and the activation mode use: a node whose restrictions are not configured,
        // those of a system not activated yet (set freely) and those of an activated one (raised only).
        NotConfigured = Disabled,
        InitialRestrictionsState = Enabled,
        ActiveRestrictionsState = UpgradeOnly,
    }

    /// <summary>
    /// Per-node licensing limits within a domain; ModuleCount holds per-feature quantities
    /// alongside the named counters.
    /// </summary>
    public interface IDomainRestriction
    {
        HostRestrictionState State { get; }
        string NodeName { get; }
        Dictionary<LicensedFeatureType, int> ModuleCount { get; }
        string DomainName { get; }
        int CameraCount { get; }
        int TextCount { get; }
        int MomentQuestCount { get; }
        /// <summary>
        /// Unlike most counters, the TagTrack, LPR and Face counts are settable.
        /// </summary>
        int TagTrackCount { get; set; }
        int LPRCount { get; set; }
        int FaceCount { get; set; }
        int OfflineAnalyticsCount { get; }
        int FaceRealtimeCount { get; }
        int LPRRealtimeCount { get; }
        int DeviceNVR16Count { get; }
        int NeuroCounterCount { get; }
        int NeuroTrackerCount { get; }
        int AcfaCount { get; }
        int AcfaAreaCount { get; }
        int AcfaControllerCount { get; }
        int AcfaFenceCount { get; }
        int AcfaGroupAreaCount { get; }
        int AcfaLockCount { get; }
        int AcfaLoopCount { get; }
        int AcfaReaderCount { get; }
        int AcfaRelayCount { get; }
        int AcfaSensorCount { get; }

        /// <summary>
        /// Replaces the per-feature module quantities held in ModuleCount.
        /// </summary>
        void SetModuleCount(Dictionary<LicensedFeatureType, int> moduleCount);
    }
}
