// Stand-in for Axiom.Core.Viewport of the Axiom 3D engine: the part of a render window a camera is shown in, as
// fractions of the window's size.
namespace Axiom.Core
{
    public class Viewport
    {
        public Viewport(Camera camera, float left, float top, float width, float height, int zOrder)
        {
            Camera = camera;
            ZOrder = zOrder;
            SetDimensions(left, top, width, height);
        }

        public Camera Camera { get; }

        public int ZOrder { get; }

        public ColorEx BackgroundColor { get; set; }

        public float Left { get; private set; }

        public float Top { get; private set; }

        public float Width { get; private set; }

        public float Height { get; private set; }

        public void SetDimensions(float left, float top, float width, float height)
        {
            Left = left;
            Top = top;
            Width = width;
            Height = height;
        }
    }
}
