/*
 * Struct carrying one read-only map view mode, which defaults to the enum's default value.
 */
using DRAREREX.BusinessLayer.Contracts;

namespace DRAREREX.System.Video.Contracts.Controls.Monitor
{
	public struct ViewModeAndTransition
	{
		public MapViewMode MapViewMode { get; }

		public ViewModeAndTransition(
			MapViewMode viewMode = default)
		{
			MapViewMode = viewMode;
		}
	}
}
