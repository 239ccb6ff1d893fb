using System.Collections.Generic;
using System.Drawing;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Primitive;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.PrimitiveView.Primitive;

/// <summary>
/// Two-point line whose text is only reported through HelpText.
/// </summary>
public class VelocityPrimitive : AbstractTwoPointsPrimitive, ILinePrimitive
{
    readonly string _text;
    readonly IGraphicPrimitiveRenderer _renderer;

    /// <summary>
    /// Initializes a new instance of the <see cref="VelocityPrimitive" /> class.
    /// </summary>
    /// <param name="controlsFactory">The controls factory.</param>
    /// <param name="renderer">line primitive renderer</param>
    /// <param name="text">The text.</param>
    /// <param name="drawingArea">The drawing area.</param>
    /// <param name="displayName">The display name.</param>
    /// <param name="initialLinePoints">The initial line points.</param>
    public VelocityPrimitive(
        IGraphicControlsFactory controlsFactory,
        ILinePrimitiveRenderer renderer,
        IVideoFrameDrawingArea drawingArea,
        string displayName,
        IList<PointF> initialLinePoints,
        string text)
        : base(
            controlsFactory,
            drawingArea,
            displayName,
            initialLinePoints)
    {
        _text = text;
        // The renderer is not checked for null here, so Draw and Dispose require a non-null
        // renderer.
        _renderer = renderer;
    }

    #region Properties
    /// <summary>
    /// Gets the geometric figure in normalized coordinates.
    /// </summary>
    public Pair<IList<PointF>, LineDirection> Line
    {
        get
        {
            // Direction is always reported as None; the getter returns the current vertices in
            // normalized coordinates.
            return new Pair<IList<PointF>, LineDirection>(VertexArray, LineDirection.None);
        }
        set
        {
            // Only the point list is used; any direction in the assigned value is ignored.
            SetVertices(value.First);
            // Hotspots are moved after the vertices are replaced so they sit on the new end
            // points.
            RecalculateLocationOfHotspots();
        }
    }
    #endregion

    #region IGraphicPrimitive Members

    /// <summary>
    /// Disposes this instance.
    /// </summary>
    public override void Dispose()
    {
        base.Dispose();

        // The renderer is given by the caller but disposed here, so this primitive owns it.
        _renderer.Dispose();
    }

    /// <summary>
    /// Draws this instance.
    /// </summary>
    public override void Draw()
    {
        _renderer.Draw(this);
    }

    /// <inheritdoc/>
    public override DRAREREX.Framework.Utility.CustomUIA.HelpText HelpText
    {
        get
        {
            var text = base.HelpText;
            text.AddValue(nameof(Line), Line, false);
            text.AddValue(nameof(_text), _text, false);
            return text;
        }
    }

    #endregion
}
