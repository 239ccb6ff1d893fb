/*
 * Rasterizes a polygon given in unit coordinates, 0 to 1 on both axes, onto a Height×Width bool
 * mask. Convert first builds one rectangle per cell, stored as a Line from the cell's top-left to
 * its bottom-right corner. It then clips the polygon to each cell and marks the cell when the
 * clipped piece is big enough. isInvert flips every cell's result.
 */
using System.Collections.Generic;
using System.Drawing;
using DRAREREX.Framework.BaseUtils;

namespace DRAREREX.Framework.Utility.Geometry
{
    public class PolygonToMaskConverter
    {
        public Size MaskDimension { get; private set; }

        public readonly Size PaneSize = new Size(1, 1);

        public PolygonToMaskConverter(Size maskDimension)
        {
            if (maskDimension.Height <= 0 ||
                maskDimension.Width <= 0)
            {
                Guard.LogAndFail("Incorrect mask dimantion. Should be bigger then 0 in weight and height!");
                // If LogAndFail returns, a 1×1 mask replaces the invalid size. This keeps the
                // cell-size divisions below from dividing by zero.
                maskDimension = new Size(1, 1);
            }

            MaskDimension = maskDimension;
        }

        public Mask Convert(IList<PointF> polynomSource, bool isInvert)
        {
            return convertPolygonToMask(new Polygon(polynomSource), createCrossingMaskCells(), isInvert);
        }

        private Mask convertPolygonToMask(Polygon polygon, Line[,] crossingMaskCells, bool isInvert)
        {
            Mask mask = createMask();

            for (int y = 0; y < mask.Data.GetLength(Mask.Y_AXIS); y++)
            {
                for (int x = 0; x < mask.Data.GetLength(Mask.X_AXIS); x++)
                {
                    Polygon clippedPolygon = polygon.ClipBySquare(crossingMaskCells[y, x].First, crossingMaskCells[y, x].Second);

                    mask.Data[y, x] = isInvert ? !isMaskCellClippingPolynom(clippedPolygon) : isMaskCellClippingPolynom(clippedPolygon);
                }
            }

            return mask;
        }

        private Mask createMask()
        {
            return new Mask(new bool[MaskDimension.Height,MaskDimension.Width]);
        }

        private bool isMaskCellClippingPolynom(Polygon polygon)
        {
            // A clipped piece needs at least three vertices to have an area. It must also cover at
            // least a quarter of a cell.
            return polygon.Vertexes.Count >= 3 && polygon.CalcArea() >= calcMinCrossingArea();
        }

        private float calcMinCrossingArea()
        {
            // Cell area is halved twice, here and in calcAreaOfMinCrossingCell, giving a quarter.
            // For a 4×2 mask, a cell is 0.25 by 0.5, area 0.125, so the threshold is 0.03125.
            return calcAreaOfMinCrossingCell() / 2;
        }

        private float calcAreaOfMinCrossingCell()
        {
            return getMinWidth() * getMinHeight() / 2;
        }

        private Line[,] createCrossingMaskCells()
        {
            Line[,] crossingMaskCells = new Line[MaskDimension.Height, MaskDimension.Width];

            for (int y = 0; y < crossingMaskCells.GetLength(Mask.Y_AXIS); y++)
            {
                for (int x = 0; x < crossingMaskCells.GetLength(Mask.X_AXIS); x++)
                {
                    // Cell (x, y) spans x*w to (x+1)*w horizontally. With Width 4, x = 1 covers
                    // 0.25 to 0.5.
                    crossingMaskCells[y, x] = new Line(
                        new PointF(x * getMinWidth(), y * getMinHeight()),
                        new PointF((x + 1) * getMinWidth(), (y + 1) * getMinHeight()));
                }
            }

            return crossingMaskCells;
        }

        private float getMinWidth()
        {
            return (float) 1 / MaskDimension.Width;
        }

        private float getMinHeight()
        {
            return (float) 1 / MaskDimension.Height;
        }
    }
}
