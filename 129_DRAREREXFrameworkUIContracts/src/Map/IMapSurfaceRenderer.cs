/*
 * Renders a map surface into a texture and lists the layers it draws.
 */
using System;
using System.Collections.Generic;

namespace DRAREREX.Framework.UI.Contracts.Map
{
    public interface IMapSurfaceRenderer : IDisposable
    {
        IEnumerable<string> Layers { get; }
        void RenderToTexture(IMapSurface mapSurface);
    }
}
