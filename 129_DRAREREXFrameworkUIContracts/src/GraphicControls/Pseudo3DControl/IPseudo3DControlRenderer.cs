/*
 * Declares a disposable renderer contract whose Draw call paints a given pseudo-3D control.
 */
using System;

using DRAREREX.Framework.UI.Contracts.GraphicControls;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Pseudo3DControl
{
    public interface IPseudo3DControlRenderer : IGraphicControlRenderer, IDisposable
    {
        void Draw(IPseudo3DControl pseudo3DControl);
    }
}
