/*
 * Rasterizes a polygon given in relative 0..1 coordinates into a Width x Height mask. The unit
 * square is split into equal cells, and the polygon is clipped to each one. A cell is set to 1
 * when its clipped part has at least three vertices and covers at least a quarter of the cell's
 * area, and isInvert flips every cell's result. Cells are written row by row into the flat Mask_
 * list.
 */
namespace DRAREREX.Framework.UI.GraphicControls.PrimitiveView.Primitive
{
    using global::System.Collections.Generic;
    using global::System.Drawing;
    using global::System.Linq;
    using Norvivio.Bl.Primitive;
    using BaseUtils.Logging;
    using DRAREREX.Framework.Utility.Geometry;
    using Mask = Norvivio.Bl.Primitive.Mask;
    using Size = global::System.Drawing.Size;

    public class PolygonToMaskConverter
    {
        private static readonly ILogger Log = BaseUtils.Logging.Log.WithContext<PolygonToMaskConverter>();

        private Size _maskDimension;

        public PolygonToMaskConverter(Size maskDimension)
        {
            if (maskDimension.Height <= 0 || maskDimension.Width <= 0)
            {
                Log.Error("Incorrect mask dimension. Should be bigger then 0 in weight and height!");
                // A non-positive dimension is logged and replaced by 1x1, so the later divisions
                // by Width and Height never divide by zero.
                maskDimension = new Size(1, 1);
            }

            _maskDimension = maskDimension;
        }

        public Mask Convert(IList<PointF> source, bool isInvert)
        {
            var polygon = new Polygon(source);
            var squareMask = createCrossingMaskCells();
            return convertPolygonToMask(polygon, squareMask, isInvert);
        }

        private Mask convertPolygonToMask(Polygon polygon, Line[,] crossingMaskCells, bool isInvert)
        {
            var outputMask = createMask();
            var i = 0;
            for (var row = 0; row < outputMask.Height; row++)
            {
                for (var col = 0; col < outputMask.Width; col++)
                {
                    var clippedPolygon = polygon.ClipBySquare(crossingMaskCells[row, col].First, crossingMaskCells[row, col].Second);
                    var isCellCrossing = isInvert ? !isMaskCellClippingPolygon(clippedPolygon) : isMaskCellClippingPolygon(clippedPolygon);
                    // i advances in row-major order, so cell (row, col) lands at index row * Width
                    // + col.
                    outputMask.Mask_[i++] = (uint)(isCellCrossing ? 1 : 0);
                }
            }
            return outputMask;
        }

        private Mask createMask()
        {
            var zeroedMask = new Mask
            {
                Width = (uint)_maskDimension.Width,
                Height = (uint)_maskDimension.Height,
            };

            zeroedMask.Mask_.Clear();
            // Width * Height zero entries give convertPolygonToMask a slot for every cell it
            // indexes.
            zeroedMask.Mask_.AddRange(Enumerable.Repeat(0u, (int)(zeroedMask.Width * zeroedMask.Height)));
            return zeroedMask;
        }

        private bool isMaskCellClippingPolygon(Polygon polygon)
        {
            return polygon.Vertexes.Count >= 3 && polygon.CalcArea() >= calcMinCrossingArea();
        }

        private float calcMinCrossingArea()
        {
            // Half of calcAreaOfMinCrossingCell, which is itself half the cell area, so the
            // threshold is a quarter of a cell. On a 4x2 mask each cell is 0.25 by 0.5 with area
            // 0.125, so it needs a clipped area of at least 0.03125.
            return calcAreaOfMinCrossingCell() / 2.0f;
        }

        private float calcAreaOfMinCrossingCell()
        {
            return getMinWidth() * getMinHeight() / 2.0f;
        }

        private Line[,] createCrossingMaskCells()
        {
            var result = new Line[_maskDimension.Height, _maskDimension.Width];
            for (var row = 0; row < result.GetLength(0); row++)
            {
                for (var col = 0; col < result.GetLength(1); col++)
                {
                    // Each Line holds a cell's top-left and bottom-right corners, and ClipBySquare
                    // uses them as the clip square.
                    result[row, col] = new Line(
                        new PointF(col * getMinWidth(), row * getMinHeight()),
                        new PointF((col + 1) * getMinWidth(), (row + 1) * getMinHeight()));
                }
            }
            return result;
        }

        private float getMinWidth()
        {
            return 1.0f / _maskDimension.Width;
        }

        private float getMinHeight()
        {
            return 1.0f / _maskDimension.Height;
        }
    }
}
