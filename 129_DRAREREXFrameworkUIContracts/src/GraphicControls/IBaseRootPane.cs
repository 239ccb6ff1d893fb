/*
 * Root widget hosted in a WinForms Control through PeerContainer. It exposes the focus manager,
 * the tooltip processor, cursor updates, dialog showing and closing, and mouse hit testing for the
 * controls below it. It also exposes LayerBeforeDraw and LayerAfterDraw events, each carrying a
 * GraphicLayerType.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.FocusManagement;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Dialog;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.ToolTipProcessor;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls
{
	public interface IBaseRootPane : IWidget
	{
		event DataEventHandler<GraphicLayerType> LayerBeforeDraw;

		event DataEventHandler<GraphicLayerType> LayerAfterDraw;

		Control PeerContainer { get; }

		IFocusManager FocusManager { get; }

		IToolTipProcessor ToolTipProcessor { get; }

		void InvalidateCursor();

		void UpdateCursor(IMouseSupport topControl);

		/// <summary>
		/// predicate defaults to null. GetTargetControl, declared next, returns a single
		/// IMouseSupport for a point instead of a sequence.
		/// </summary>
		IEnumerable<IMouseSupport> GetTargetControls(Point point, System.Func<IGraphicControl, bool> predicate = null);

		IMouseSupport GetTargetControl(Point point);
        
        void CloseDialogs();

        void CloseDialog(IDialog dialog);

        void ShowModalDialog(IDialog dialog);

		void ShowDialog(IDialog dialog);

		bool ContainsMouse(IGraphicControl control);

		System.Drawing.Point MousePosition { get; set; }
	}
}
