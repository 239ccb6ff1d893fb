/*
 * Mouse contract for scene objects. Each mouse event has a matching Process method through which
 * input is passed in, and IsMouseSupported reports whether the object takes part.
 */
using System;
using System.Drawing;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Map.Contracts
{
    public interface IMouseSupport
    {
        bool IsMouseSupported { get; }

        event EventHandler MouseLeave;
        event EventHandler MouseEnter;
        /// <summary>
        /// Button, move, click and wheel events carry ChainedMouseEventArgs, while enter and leave
        /// carry plain EventArgs.
        /// </summary>
        event EventHandler<ChainedMouseEventArgs> MouseDown;
        event EventHandler<ChainedMouseEventArgs> MouseUp;
        event EventHandler<ChainedMouseEventArgs> MouseClick;
        event EventHandler<ChainedMouseEventArgs> MouseMove;
        event EventHandler<ChainedMouseEventArgs> MouseWheel;

        void ProcessMouseDown(ChainedMouseEventArgs e);
        void ProcessMouseUp(ChainedMouseEventArgs e);
        void ProcessMouseMove(ChainedMouseEventArgs e);
        void ProcessMouseClick(ChainedMouseEventArgs e);
        void ProcessLostMouseCapture();
        void ProcessMouseEnter();
        void ProcessMouseLeave();
        void ProcessMouseWheel(ChainedMouseEventArgs e);

        /// <summary>
        /// Compares the current location with the mouse-down location; the distance rule itself is
        /// left to the implementation.
        /// </summary>
        bool MouseClickDistanceMet(Point currentMouseLocation, Point mouseDownLocation);
    }
}
