using System.Drawing;
using DRAREREX.Framework.UI.GraphicControls.OpenGL;
using DRAREREX.System.Video.Contracts.Renderers;

namespace DRAREREX.System.Video.OpenGL.Renderers
{
  /// <summary>
  /// Renderer for bounds of possible fixing cell.
  /// </summary>
  public class PossibleFixingCellBoundsRenderer : IPossibleFixingCellBoundsRenderer
  {
    /// <summary>
    /// The spacing between hatching lines, passed to DrawHatchingArea.
    /// </summary>
    private const int STEP_OF_HATCHING = 2;

    /// <summary>
    /// Renders bounds of possible fixing cell.
    /// </summary>
    /// <param name="possibleFixingCellBounds">Bounds of possible fixing cell.</param>
    public void Draw(Rectangle possibleFixingCellBounds)
    {
      // The fill is a dark grey with alpha 200 out of 255, so it is partly transparent.
      OpenGLHelper.DrawHatchingArea(possibleFixingCellBounds, STEP_OF_HATCHING, Color.FromArgb(200, 50, 50, 50));
    }
  }
}
