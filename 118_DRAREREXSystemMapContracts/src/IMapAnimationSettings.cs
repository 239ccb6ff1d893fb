/*
 * Animation switch plus the durations for map slide, link line, map-only view and immersion mode
 * transitions.
 */
namespace DRAREREX.System.Map.Contracts
{
	public interface IMapAnimationSettings
	{
		bool IsAnimationEnabled { get; set; }

		int MapSlideAnimationTime { get; }
		int LinkLineAnimationTime { get; }
		int MapOnlyViewModeTransformationTime { get; }
		int ImmersionModeTransformationTime { get; }
	}
}
