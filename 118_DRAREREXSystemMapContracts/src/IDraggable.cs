/*
 * Marks an object whose drag handling is a swappable IDragBehavior.
 */
namespace DRAREREX.System.Map.Contracts
{ 
	public interface IDraggable
	{
		IDragBehavior DragBehavior { get; set; }
	}
}
