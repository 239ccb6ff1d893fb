/*
 * Tracks a single focus owner and a single mouse capture holder. Focus is held by an
 * IGraphicControl, while capture can be held by any IMouseSupport, and ReleaseCapture takes no
 * argument because only one holder exists.
 */
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;

namespace DRAREREX.Framework.UI.Contracts.FocusManagement
{
	public interface IFocusManager
	{
		IGraphicControl FocusOwner { get; }

		IMouseSupport CurrentCapture { get; }

		IFocusTraversalPolicy DefaultFocusTraversalPolicy { get; set; }

		bool RequestFocus(IGraphicControl control);

		void ReleaseFocus(IGraphicControl control);

		void SetCapture(IMouseSupport control);

		void ReleaseCapture();
	}
}
