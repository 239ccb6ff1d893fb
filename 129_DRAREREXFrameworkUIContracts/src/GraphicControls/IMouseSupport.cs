/*
 * Lets an object take part in mouse handling. It receives input through its Process methods, holds
 * IsUnderMouse and a MouseEventArgs, and maps points between its own and its parent's coordinates.
 * ParentObject and CoordinateParent are separate properties, so the parent object and the
 * coordinate parent can be different objects.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.ToolTipProcessor;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls
{
	public interface IMouseSupport
	{
		event EventHandler MouseEnter;

		event EventHandler MouseLeave;

		MouseEventArgs MouseEventArgs { get; set; }

		bool IsUnderMouse { get; set; }


		Cursor Cursor { get; set; }

		ToolTipInfo ToolTipInfo { get; }

		IMouseSupport ParentObject { get; }

		IMouseSupport CoordinateParent { get; }

		void ProcessMouseDown(ChainedMouseEventArgs e);

		void ProcessMouseUp(ChainedMouseEventArgs e);

		void ProcessMouseMove(ChainedMouseEventArgs e);

		void ProcessMouseWheel(ChainedMouseEventArgs e);

		void ProcessMouseHorizontalWheel(ChainedMouseEventArgs e);

		void ProcessMouseClick(ChainedMouseEventArgs e);

		void ProcessMouseDoubleClick(ChainedMouseEventArgs e);

		void ProcessMouseEnter();

		void ProcessMouseLeave();

		void ProcessLostCapture();

		/// <summary>
		/// The predicate overload lets the caller filter candidates by IGraphicControl;
		/// IBaseRootPane.GetTargetControls takes a predicate of the same type.
		/// </summary>
		IEnumerable<IMouseSupport> GetDirectChildren(Point point);

		IEnumerable<IMouseSupport> GetDirectChildren(Point point, Func<IGraphicControl, bool> predicate);

		Point ParentPointToClient(Point parentPoint);

		Point ClientPointToParent(Point clientPoint);
	}
}
