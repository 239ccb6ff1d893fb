/*
 * Exposes a domain telemetry capabilities record through the ITelemetryCapabilities contract. The
 * flag and count properties read straight through to the wrapped object. The four mode-taking
 * checks each pick the axis's capability set and then look up the flag that matches the requested
 * mode.
 */
namespace DRAREREX.BusinessLayer.NblServices.Equipment
{
	using DRAREREX.BusinessLayer.Contracts.Domain;
	using DRAREREX.BusinessLayer.Contracts.Domain.Component;

	using Domain = Norvivio.Bl.Domain;
	using Ptz = Norvivio.Bl.Ptz;

	internal class TelemetryCapabilitiesImpl : ITelemetryCapabilities
	{
		private readonly Domain.TelemetryCapabilities _capabilities;

		public TelemetryCapabilitiesImpl(Domain.TelemetryCapabilities capabilities)
		{
			_capabilities = capabilities;
		}

		public int MaximumPresetCount => _capabilities.MaximumPresetCount;

		public bool IsPointMoveSupported => _capabilities.IsPointMoveSupported;

		public bool IsAreaZoomSupported => _capabilities.IsAreaZoomSupported;

		public bool IsToursSupported => _capabilities.IsToursSupported;

		/// <summary>
		/// Maps a mode to the one flag of the given capability set that covers it, so
		/// IsFocusSupported(Relative) returns FocusSupported.IsRelative. Any mode outside the four
		/// named ones yields false instead of throwing.
		/// </summary>
		private static bool IsSupported(TelemetryParamMode mode, Ptz.Capabilities cap) =>
			mode switch
			{
				TelemetryParamMode.Absolute => cap.IsAbsolute,
				TelemetryParamMode.Auto => cap.IsAuto,
				TelemetryParamMode.Continuous => cap.IsContinuous,
				TelemetryParamMode.Relative => cap.IsRelative,
				_ => false
			};

		public bool IsFocusSupported(TelemetryParamMode mode) => IsSupported(mode, _capabilities.FocusSupported);

		public bool IsIrisSupported(TelemetryParamMode mode) => IsSupported(mode, _capabilities.IrisSupported);

		public bool IsMoveSupported(TelemetryParamMode mode) => IsSupported(mode, _capabilities.MoveSupported);

		public bool IsZoomSupported(TelemetryParamMode mode) => IsSupported(mode, _capabilities.ZoomSupported);
	}
}
