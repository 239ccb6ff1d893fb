/*
 * Maps a normalized animation time to an eased progress value.
 */
namespace DRAREREX.System.Map.Contracts
{
	public interface IEasingFunction
	{
		double Ease(double normalizedTime);
	}
}
