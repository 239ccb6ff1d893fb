/*
 * Mouse support that can also capture and release the mouse, raising events on capture, on release
 * and on loss of capture.
 */
using System;
using Axiom.Core;
using DRAREREX.System.Map.Contracts.Entities;

namespace DRAREREX.System.Map.Contracts
{
    public interface IMouseCapture: IMouseSupport
    {
        void CaptureMouse();
        void ReleaseMouse();

        event EventHandler LostMouseCapture;
        event EventHandler MouseCapture;
        event EventHandler MouseRelease;
    }
}
