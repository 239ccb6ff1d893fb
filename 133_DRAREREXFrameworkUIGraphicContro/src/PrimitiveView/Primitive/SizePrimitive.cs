using System.Collections.Generic;
using System.Drawing;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Primitive;
using DRAREREX.Framework.Utility.CustomUIA;

namespace DRAREREX.Framework.UI.GraphicControls.PrimitiveView.Primitive;

/// <summary>
/// Class which can be used for rendering size
/// </summary>
public class SizePrimitive : RectanglePrimitive
{
    #region Data members
    /// <summary>
    /// Only reported through HelpText; drawing does not use it.
    /// </summary>
    private readonly string _text;
    #endregion

    #region Constructors
    /// <summary>
    /// Initializing instance of SizePrimitive class
    /// </summary>
    /// <param name="controlsFactory">controls factory</param>
    /// <param name="renderer">renderer</param>
    /// <param name="drawingArea">drawing area</param>
    /// <param name="displayName">name</param>
    /// <param name="initPoints">list with init points</param>
    /// <param name="text">text</param>
    public SizePrimitive(
        IGraphicControlsFactory controlsFactory,
        IGraphicPrimitiveRenderer renderer,
        IVideoFrameDrawingArea drawingArea,
        string displayName,
        IList<PointF> initPoints,
        string text)
        : base(controlsFactory, renderer, drawingArea, displayName, initPoints)
    {
        _text = text;
    }

    #endregion

    /// <summary>
    /// Disposes all resources and hotspots.
    /// </summary>
    public override void Dispose()
    {
        // The renderer is disposed after the base, so it is still available during base cleanup.
        base.Dispose();
        Renderer.Dispose();
    }

    /// <summary>
    /// Draws the primitive.
    /// </summary>
    public override void Draw()
    {
        // Drawing is fully delegated to the renderer, without the base drawing.
        Renderer.Draw(this);
    }

    /// <inheritdoc/>
    public override HelpText HelpText
    {
        get
        {
            var text = base.HelpText;
            text.AddValue(nameof(_text), _text, false);
            return text;
        }
    }
}
