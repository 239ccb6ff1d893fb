/*
 * Draws a polyline as textured strips, one for each pair of neighbouring points. Each strip gets
 * its own OpenGL translate and rotate, and the dash bitmap is tiled along the strip's length. The
 * texture is created on first use and reloaded only when a different Bitmap instance is passed in.
 */
using System;
using System.Drawing;
using DRAREREX.Framework.UI.Component;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.GraphicControls.OpenGL.Renderers;
using OpenTK;
using OpenTK.Graphics.OpenGL;

namespace DRAREREX.System.Video.OpenGL.Renderers
{
  /// <summary>
  /// Renderer of line that should connect two points and has an arrow.
  /// </summary>
  public class LinkLineRenderer : BaseGraphicRenderer
  {
    private ITexture _texture;
    private Bitmap _dashImage;

    private ITexture texture
    {
      get
      {
        // Creates the texture on first access and caches it in _texture.
        return _texture ?? (_texture = CreateTexture());
      }
    }

    /// <summary>
    /// Renders lined that connects <paramref name="points"/> and has arrows. 
    /// </summary>
    /// <param name="points">Points that should be connected by lines.</param>
    /// <param name="dashImage">Image of dashes that should be stretched along line.</param>
    public void Draw(Point[] points, Bitmap dashImage)
    {
      // Zero or one point gives no segment, so nothing is drawn and the texture is not reloaded.
      if (points.Length <= 1)
      {
        return;
      }

      updateTextureIfRequired(dashImage);

      GL.PushMatrix();

      for (int i = 1; i < points.Length; i++)
      {
        // Resetting the matrix for each segment stops its translate and rotate from stacking on
        // the previous segment's.
        GL.LoadIdentity();

        Vector3 start = new Vector3((float)points[i - 1].X, (float)points[i - 1].Y, 0);
        Vector3 end = new Vector3((float)points[i].X, (float)points[i].Y, 0);
        GL.Translate(start);

        Vector3 dir = end - start;
        float angle = Vector3.CalculateAngle(new Vector3(1.0f, 0.0f, 0.0f), dir);
        // CalculateAngle returns an unsigned angle, so a negative Y component flips it: direction
        // (0,-5) gives -pi/2, which is -90 degrees.
        if (Vector3.Dot(new Vector3(0, 1.0f, 0), dir) < 0f)
        {
          angle = -angle;
        }
        GL.Rotate((float)(angle * 180 / Math.PI), new Vector3(0, 0, 1.0f));

        // The strip starts at the segment origin, spans the segment's length and is centred
        // vertically. For example, a 6-pixel-high image gives Y -3 and height 6.
        Rectangle destinationRectangle = new Rectangle(0, (int)Math.Round(-_dashImage.Height / 2f), (int)Math.Round(dir.Length), _dashImage.Height);

        GL.Color4(1f, 1f, 1f, 1f);
        texture.DrawTiled(destinationRectangle);
      }

      GL.PopMatrix();
    }

    private void updateTextureIfRequired(Bitmap dashImage)
    {
      // This is a reference comparison, so passing the same Bitmap instance skips the upload.
      if (_dashImage == dashImage)
      {
        return;
      }

      _dashImage = dashImage;

      BitmapWrapper bitmapWrapper = new BitmapWrapper(dashImage, false);
      texture.LoadImage(bitmapWrapper, true);
    }

    #region BaseGraphicRenderer override

    public override void Dispose()
    {
      if (IsDisposed)
      {
        return;
      }

      _dashImage = null;

      base.Dispose();
    }

    #endregion
  }
}
