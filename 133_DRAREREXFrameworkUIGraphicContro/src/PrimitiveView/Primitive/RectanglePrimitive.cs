/*
 * Models a rectangle given by two opposite corner points and lets it be drawn, outlined and
 * described. The constructor hands points to the base class, stores the renderer and then places
 * the hotspots. Zone turns the two corners into a normalized RectangleF and writes an assigned
 * rectangle back as top-left and bottom-right corners. Edges for GetSegments come from the same
 * two corners, and HelpText extends the base text with the zone.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Primitive;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility.CustomUIA;
using DRAREREX.Framework.Utility.Geometry;
using DRAREREX.Framework.UI.Contracts;

namespace DRAREREX.Framework.UI.GraphicControls.PrimitiveView.Primitive
{
    public class RectanglePrimitive : AbstractTwoPointsPrimitive, IRectanglePrimitive
    {
        #region Fields

        protected readonly IGraphicPrimitiveRenderer Renderer;

        #endregion

        #region Constructor

        public RectanglePrimitive(
            IGraphicControlsFactory controlsFactory, IGraphicPrimitiveRenderer renderer, IVideoFrameDrawingArea drawingArea, string displayName,
            IList<PointF> initPoints, Color primaryColor = default(Color))
            :
            base(controlsFactory, drawingArea, displayName, initPoints, primaryColor)
        {
            Renderer = renderer.ArgumentNotNull(nameof(renderer));
            // Runs after the base constructor, so hotspots are placed from the initial points.
            RecalculateLocationOfHotspots();
        }

        #endregion

        #region Public methods

        public override void Draw()
        {
            // Drawing is delegated to the renderer, which receives this whole primitive.
            Renderer.Draw(this);
        }

        #endregion

        #region Public properties

        public RectangleF Zone
        {
            get
            {
                var zone = RectangleF.Empty;
                // With any other vertex count the zone stays RectangleF.Empty.
                if (VertexArray.Length == MinVertexCount)
                {
                    // Corners may be in any order; for (10,20) and (4,5) this gives left 4, top 5,
                    // width 6, height 15.
                    var left = VertexArray[0].X <= VertexArray[1].X ? VertexArray[0].X : VertexArray[1].X;
                    var top = VertexArray[0].Y <= VertexArray[1].Y ? VertexArray[0].Y : VertexArray[1].Y;
                    var width = Math.Abs(VertexArray[1].X - VertexArray[0].X);
                    var height = Math.Abs(VertexArray[1].Y - VertexArray[0].Y);
                    zone = new RectangleF(left, top, width, height);
                }
                return zone;
            }

            set
            {
                MovableHotspots[0].Vertex = value.Location;
                // Adding the size to the location gives the corner opposite the top-left one.
                MovableHotspots[1].Vertex = value.Location + value.Size;
                // Hotspot positions are refreshed after both corners change.
                RecalculateLocationOfHotspots();
            }
        }

        protected override IEnumerable<Segment> GetSegments()
        {
            // Corners are listed in order around the perimeter, so each consecutive pair forms one
            // edge of the rectangle.
            return Segment.GetSegments(new[] {
                VertexArray[0],
                new PointF(VertexArray[1].X,VertexArray[0].Y),
                VertexArray[1],
                new PointF(VertexArray[0].X, VertexArray[1].Y)
            });
        }

        public override HelpText HelpText
        {
            get
            {
                var helpText = base.HelpText;
                helpText.AddValue("Zone", Zone, false);
                return helpText;
            }
        }
        #endregion
    }
}
