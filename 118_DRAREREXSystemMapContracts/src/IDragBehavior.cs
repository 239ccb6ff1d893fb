/*
 * Contract for dragging scene entities, with a check on the mouse-down event, start, stop and
 * cancel calls, and events raised when a drag starts and stops.
 */
namespace DRAREREX.System.Map.Contracts
{
	using global::System.Windows.Forms;
	using Entities;
	using Framework.Utility;

	public interface IDragBehavior
	{
		event DataEventHandler<ISceneEntity> DragStarted;

		event DataEventHandler<ISceneEntity> DragStopped;

		bool IsDragStarted { get; }

		MouseEventArgs MouseDownEvent { get; set; }

		bool CanBeDragged(ChainedMouseEventArgs mouseDownEvent);

		void Start(MouseEventArgs eventData);

		void Stop();

		void Cancel();
	}
}
