/*
 * Geometry helpers for zoom and cell fixing on layouts in relative coordinates, where 1 is the
 * full container width or height. CalcFixingCellEndBounds grows or shrinks a cell by the smallest
 * cell size in the fixing direction. GetSmallestAreaByWidth estimates that smallest size from the
 * layout, and the vertical expansion checks use it to decide whether a cell can take room above or
 * below. Near-equal values are compared with MathHelper.FloatCompare at PRECISION.
 */
using System.Drawing;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Contracts.Zoom;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Layouts.XKrator.Zoom
{
    public static class ZoomHelper
    {
        /// <summary>
        /// Precision argument passed to every FloatCompare call.
        /// </summary>
        public const int PRECISION = 3;
        private static readonly ILogger Log = Framework.BaseUtils.Logging.Log.WithContext("ZoomHelper");

        /// <summary>
        /// Outside layout editing, the rectangle comes back unchanged. cellRect is a struct copy,
        /// so the caller's rectangle is not altered; the result is the return value. Growing toward
        /// the left or top also shifts the cell, so the opposite edge stays put. For example, X 0.5
        /// and width 0.5 with a smallest width of 0.25 and FixingLeft become X 0.25 and width 0.75.
        /// </summary>
        public static RectangleF CalcFixingCellEndBounds(
            MonitorViewMode mode, 
            CellFixingDirection direction, 
            RectangleF cellRect, 
            SizeF smallestCellSize)
        {
            if (!mode.IsLayoutEditing)
            {
                return cellRect;
            }

            bool isFixing;
            bool isLeft;
            bool isRight;
            bool isTop;
            bool isBottom;

            AbstractMode.GetDirectionExists(
                direction, out isFixing, out isLeft, out isRight, out isTop, out isBottom);
           
            // Размер ячейки меняется по ширине
            // или по высоте на размер наименьшей ячейки
            var modifierValue = SizeF.Empty;

            // A horizontal direction changes only the width and a vertical one only the height;
            // corner directions change both.
            if (isLeft | isRight)
            {
                modifierValue = new SizeF(smallestCellSize.Width, 0);
            }

            if (isTop | isBottom)
            {
                modifierValue = new SizeF(modifierValue.Width, smallestCellSize.Height);
            }


            if (isFixing)
            {
                cellRect.Size += modifierValue;
                if (isLeft)
                {
                    cellRect.Offset(-smallestCellSize.Width, 0);
                }
                if (isTop)
                {
                    cellRect.Offset(0, -smallestCellSize.Height);
                }
            }
            else
            {
                cellRect.Size -= modifierValue;
                // Shrinking from the right or bottom shifts the cell so that edge stays put:
                // FixingRightFromRight turns X 0.5 and width 0.5 into X 0.75 and width 0.25.
                if (isRight)
                {
                    cellRect.Offset(smallestCellSize.Width, 0);
                }
                if (isBottom)
                {
                    cellRect.Offset(0, smallestCellSize.Height);
                }
            }

            return cellRect;
        }

        /// <summary>
        /// Checks if this cell has a horizontal sibling,
        /// i.e. a cell with which it is possible horizontal exchange.
        /// </summary>
        public static bool HasHorizontalSibling(RectangleF[] layout, int index)
        {           
            // True when either vertical check passes; each check recomputes the smallest area from
            // the whole layout.
            return canExpandAreaBottom(layout, index) || canExpandAreaTop(layout, index);
        }

        /// <summary>
        /// Returns SizeF.Empty for a null layout, which is logged, or an empty one. Starting from
        /// the first cell's size, it treats every later cell whose X equals the first cell's X as
        /// the start of a new group. The width becomes the smallest 1/n, where n is the size of a
        /// finished group. The height is 1 over the number of group starts, including the first.
        /// For a 2x2 grid listed row by row (X 0, 0.5, 0, 0.5), the result is 0.5 by 0.5.
        /// </summary>
        public static SizeF GetSmallestAreaByWidth(RectangleF[] layout)
        {
            if (layout == null) 
            { 
                Log.Error("GetSmallestAreaByWidth, the parameter 'layout' is null");
                return SizeF.Empty; 
            }

            if (layout.Length == 0) 
            {
                return SizeF.Empty;
            }

            SizeF result = layout[0].Size;
            // prevX keeps the first cell's X for the whole loop.
            float prevX = layout[0].X;
            int cellStartIndex = 0;
            int columnCount = 1;

            for (int i = 1; i < layout.Length; i++)
            {
                // object.Equals boxes both floats and compares them exactly, with no tolerance.
                if (object.Equals(layout[i].X, prevX))
                {
                    if ((1.0 / (i - cellStartIndex)) < result.Width)
                    {
                        result.Width = 1f / (i - cellStartIndex); 
                    }

                    cellStartIndex = i;
                    columnCount++;
                }
            }

            result.Height = 1f / columnCount;

            // Every 1/n is positive, so a negative width can come only from the first cell's own
            // width.
            if (result.Width < 0)
            {
                Log.Error("GetSmallestAreaByWidth, the parameter layout contains a rectangle with negative height");
                return SizeF.Empty;
            }

            return result;
        }

        #region private
        /// <summary>
        /// Проверяет, если ли возможность "схлопнуть" ячейку, прилегающую к её нижней границе
        /// </summary>
        private static bool canExpandAreaBottom(RectangleF[] layout, int cellPosition)
        {
            // Null, empty or out-of-range input yields false; the null and range cases are logged.
            if (layout == null)
            { 
                Log.Error("CanExpandAreaBottom, the parameter 'layout' is null");
                return false;
            }

            if (layout.Length == 0) 
            {
                return false;
            }

            if (cellPosition < 0 || cellPosition >= layout.Length)
            {
                Log.Error("CanExpandAreaBottom, the parameter 'cellPosition' is out of range");
                return false;
            }
        
            // The result is true when the gap from the cell's bottom to the layout's lower edge (1
            // - Bottom) compares at least equal to the smallest cell height. Otherwise it is true
            // when another cell starts above this cell's bottom and ends below it. Example: a
            // bottom of 0.5 and a smallest height of 0.5 leave a gap of 0.5, so the result is true
            // without scanning.
            bool result = false;
            SizeF minimumSize = GetSmallestAreaByWidth(layout);            
            if (MathHelper.FloatCompare(1 - layout[cellPosition].Bottom, minimumSize.Height, PRECISION) >= 0)
            {
                result = true;
            }
            else
            {
                for (int i = 0; i < layout.Length; i++) // check if there's a neighboring cell below this one
                {
                    if (cellPosition != i && MathHelper.FloatCompare(layout[cellPosition].Bottom, layout[i].Y, PRECISION) > 0 &&
                                                 MathHelper.FloatCompare(layout[cellPosition].Bottom, layout[i].Bottom, PRECISION) < 0)
                    {
                        result = true;
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Проверяет, если ли возможность "схлопнуть" ячейку, прилегающую к её верхней границе
        /// </summary>
        private static bool canExpandAreaTop(RectangleF[] layout, int cellPosition)
        {
            // Same input handling as canExpandAreaBottom: null and out-of-range input are logged,
            // and any of the three cases yields false.
            if (layout == null) 
            { 
                Log.Error("CanExpandAreaTop, the parameter 'layout' is null");
                return false; 
            }
            if (layout.Length == 0) 
            {
                return false; 
            }
            if (cellPosition < 0 || cellPosition >= layout.Length)
            { 
                Log.Error("CanExpandAreaTop, the parameter 'cellPosition' is out of range");
                return false;
            }

            // The result is true when the space above the cell, its Y, compares at least equal to
            // the smallest height. Otherwise it is true when another cell starts above this cell's
            // top and ends at or below it.
            bool result = false;
            SizeF minimumSize = GetSmallestAreaByWidth(layout);
            if (MathHelper.FloatCompare(layout[cellPosition].Y, minimumSize.Height, PRECISION) >= 0)
            {
                result = true;
            }
            else
            {
                for (int i = 0; i < layout.Length; i++)// check if there's a neighboring cell above from this one
                {
                    // Unlike the bottom check, the other cell's far edge may coincide with this
                    // cell's edge.
                    if (cellPosition != i && MathHelper.FloatCompare(layout[cellPosition].Y, layout[i].Y, PRECISION) > 0 &&
                                                 MathHelper.FloatCompare(layout[cellPosition].Y, layout[i].Bottom, PRECISION) <= 0)
                    {
                        result = true;
                        break;
                    }
                }
            }
            return result;
        }
        #endregion
    }
}
