/*
 * Drop target: reports receive options for a point, then receives the dragged control.
 */
namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls
{
	public interface IDragReceiver
	{
		ReceiveOptions GetReceiveOptions(global::System.Drawing.Point position);

		void Receive(global::System.Drawing.Point position, GraphicControl source);
	}
}
