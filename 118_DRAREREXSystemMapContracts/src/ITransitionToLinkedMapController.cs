namespace DRAREREX.System.Map.Contracts
{
	/// <summary>
	/// The controller of a marker that leads to a linked map.
	/// </summary>
	public interface ITransitionToLinkedMapController
	{
	}
}
