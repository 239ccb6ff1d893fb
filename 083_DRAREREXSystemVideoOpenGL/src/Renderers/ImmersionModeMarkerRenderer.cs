/*
 * Draws a marker bitmap as a textured strip that starts at the given point, is turned to the
 * point's direction from the origin and is as long as the point's distance from the origin. The
 * matrix state is saved and restored around the drawing.
 */
using DRAREREX.Framework.UI.GraphicControls.OpenGL;
using DRAREREX.System.Video.Contracts.Renderers;
using OpenTK;
using OpenTK.Graphics.OpenGL;
using System;
using System.Drawing;

namespace DRAREREX.System.Video.OpenGL.Renderers
{
    public class ImmersionModeMarkerRenderer : IImmersionModeMarkerRenderer
    {
        private readonly Texture _texture = new Texture(false);
        private Bitmap _markerImage;
        
        public void Draw(Point point, Bitmap markerImage)
        {
            updateTextureIfRequired(markerImage);

            GL.PushMatrix();
            var position = new Vector3(point.X, point.Y, 0);
            GL.Translate(position);

            var destVector = position;
            var angle = Vector3.CalculateAngle(new Vector3(1, 0, 0), destVector);
            if (Vector3.Dot(new Vector3(0, 1, 0), destVector) < 0)
                angle = -angle;
            // The angle to the x axis is unsigned, so it is negated for points below the axis and
            // converted to degrees. For example, a point at (0, -10) gives -90 degrees and a strip
            // 10 long.
            GL.Rotate(angle * 180 / MathHelper.Pi, new Vector3(0, 0, 1));

            var rect = new Rectangle(0, (int)Math.Round(-_markerImage.Height / 2f), (int)Math.Round(destVector.Length), markerImage.Height);
            _texture.Draw(rect);
            GL.PopMatrix();
        }

        private void updateTextureIfRequired(Bitmap dashImage)
        {
            // The texture is reloaded only when a different Bitmap instance arrives; pixel changes
            // to the same instance are not uploaded.
            if (_markerImage != dashImage)
            {
                _markerImage = dashImage;
                _texture.LoadImage(_markerImage, true);
            }
        }
    }
}
