/*
 * Caches telemetry capabilities: checks for area zoom, point move, presets and telemetry as a
 * whole, the allowed preset number range, the loading and loaded state, and an event raised once
 * supported capabilities have been checked.
 */
using System;
using garvito.ngp.BusinessLayer;
using DRAREREX.BusinessLayer.Contracts.Domain;

namespace DRAREREX.BusinessLayer.Contracts.LogicalObjects
{
    public interface ITelemetryCapabilityCachingService : IDisposable
    {
        event EventHandler SupportedCapabilitiesChecked;

        bool IsAreaZoomCommandAvailable();

        bool IsPointMoveCommandAvailable();

        bool IsPresetCommandAvailable();

        bool IsTelemetrySupported();

        bool IsCapabilitiesLoaded { get; }

        bool IsCapabilitiesLoading { get; }

        int MinAllowedPresetNumber { get; }

        int MaxAllowedPresetNumber { get; }

        void FillActiveTelemetry();

        /// <summary>
        /// Returns whether a mode is known for the capability and passes it out through mode.
        /// </summary>
        bool TryGetCapabilityMode(TelemetryCapability capability, out TelemetryParamMode mode);

        string TelemetryName { get; }
    }
}
