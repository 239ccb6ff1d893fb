// Stand-in for Axiom.Graphics.RenderSystem and RenderWindow of the Axiom 3D engine: a window of a given size with its
// viewports. Plain: updating a window draws nothing.
using System.Collections.Generic;
using Axiom.Core;

namespace Axiom.Graphics
{
    public class RenderSystem
    {
        public Viewport Viewport { get; set; }
    }

    public class RenderWindow : DisposableObject
    {
        private readonly List<Viewport> _viewports = new List<Viewport>();

        public RenderWindow(string name, int width, int height)
        {
            Name = name;
            Width = width;
            Height = height;
        }

        public string Name { get; }

        public int Width { get; private set; }

        public int Height { get; private set; }

        public bool IsAutoUpdated { get; set; } = true;

        public bool IsActive { get; set; } = true;

        public Viewport AddViewport(Camera camera, float left, float top, float width, float height, int zOrder)
        {
            var viewport = new Viewport(camera, left, top, width, height, zOrder);
            _viewports.Add(viewport);
            return viewport;
        }

        public Viewport GetViewport(int index) => _viewports[index];

        public void Resize(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public void Update(bool swapBuffers)
        {
        }
    }
}
