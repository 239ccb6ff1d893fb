/*
 * Renders composite mask primitives: editable ones are drawn like polygons, read-only ones not at
 * all, and a grid mask can be painted as a background over the full video size. Mask cells become
 * filled rectangles colored by whether their mask entry is positive. Cells set in an optional
 * blink mask are collected and drawn as a separate batch.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Primitive;
using OpenTK.Graphics.OpenGL;
using Norvivio.Bl.Primitive;
using Color = System.Drawing.Color;
using Rectangle = System.Drawing.Rectangle;
using Point = System.Drawing.Point;

namespace DRAREREX.Framework.UI.GraphicControls.OpenGL.Renderers.GraphicEditorPrimitive
{
    public class CompositeMaskPrimitiveRenderer : PolygonPrimitiveRenderer, ICompositeMaskPrimitiveRenderer
    {
        public CompositeMaskPrimitiveRenderer(IPrimitiveViewStyle style)
            : base(style)
        {
        }

        public override void Draw(IGraphicPrimitive graphicPrimitive)
        {
            // Read-only masks get no outline and no vertex squares; their appearance comes only
            // from DrawBackground.
            if (graphicPrimitive.IsReadOnly)
            {
                return;
            }

            base.Draw(graphicPrimitive);
        }

        public void DrawBackground(IGraphicPrimitive graphicPrimitive, Mask backgroundData, Mask blinkMask = null)
        {
            // The rectangle starts at the origin and has the video size, so the mask is stretched
            // over the whole frame in the read-only-state colors.
            drawMask(new Rectangle(new Point(0, 0), graphicPrimitive.DrawingArea.GetVideoSize()), backgroundData, Style.OutsideAreaColorForReadOnlyState, Style.InsideAreaColorForReadOnlyState, blinkMask);
        }

        /// <summary>
        /// Mask_ is read as a row-major array of Width*Height entries, with maskId counting cells
        /// left to right and then top to bottom. A blinkMask, when given, is indexed the same way
        /// and needs at least as many entries. Example: a 640x480 area with a 32x24 mask gives
        /// 20x20 cells, and cell x=3, y=2 is entry 67, placed at (60,40).
        /// </summary>
        private static void drawMask(Rectangle drawingArea, Mask mask, Color colorOut, Color colorIn, Mask blinkMask = null)
        {
            var cellwidth = drawingArea.Width / (float)mask.Width;
            var cellheight = drawingArea.Height / (float)mask.Height;
            var offsetX = drawingArea.Left / (float)mask.Width;
            var offsetY = drawingArea.Top / (float)mask.Height;
            IList<RectangleF> outCells = new List<RectangleF>();
            IList<RectangleF> inCells = new List<RectangleF>();
            IList<RectangleF> blinkCells = new List<RectangleF>();
            var maskId = 0;
            for (var y = 0; y < mask.Height; ++y)
            {
                for (var x = 0; x < mask.Width; ++x)
                {
                    var selectx = (x * cellwidth);
                    var selecty = y * cellheight;
                    if (mask.Mask_[maskId] > 0)
                    {
                        // A positive blink entry takes precedence over the cell's own inside or
                        // outside state.
                        if (blinkMask != null && blinkMask.Mask_[maskId] > 0)
                            blinkCells.Add(new RectangleF(selectx + offsetX, selecty + offsetY, cellwidth, cellheight));
                        else inCells.Add(new RectangleF(selectx + offsetX, selecty + offsetY, cellwidth, cellheight));
                    }
                    else
                    {
                        if (blinkMask != null && blinkMask.Mask_[maskId] > 0)
                            blinkCells.Add(new RectangleF(selectx + offsetX, selecty + offsetY, cellwidth, cellheight));
                        else outCells.Add(new RectangleF(selectx + offsetX, selecty + offsetY, cellwidth, cellheight));
                    }
                    ++maskId;
                }
            }
            // Cells are drawn in one call per color group: outside first, then inside, then blink.
            OpenGLHelper.DrawFilledRectangles(colorOut, outCells);
            OpenGLHelper.DrawFilledRectangles(colorIn, inCells);
            if (blinkMask is not null && blinkCells.Any())
                OpenGLHelper.DrawFilledRectangles(Color.Empty, blinkCells);
        }
    }
}
