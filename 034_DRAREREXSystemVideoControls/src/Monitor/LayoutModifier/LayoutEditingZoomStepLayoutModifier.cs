/*
 * Rescales a grid layout for a layout-editing zoom step. The smallest cell by width sets the grid
 * unit, column and row counts come from the layout's right and bottom extents, and every cell is
 * stretched to a larger unit and shifted so the zoomed cell's neighbourhood fills the view.
 * GetModifiedLayout also reports the scale applied on each axis, while GetZoomedCellRectangle
 * separately clamps a single cell into the unit square. The class holds no state.
 */
namespace DRAREREX.System.Video.Controls.Monitor.LayoutModifier
{
	using global::System;
	using global::System.Drawing;
	using global::System.Linq;
	using Framework.UI.Contracts.LayoutManager;
	using Framework.UI.Layouts.XKrator.Zoom;
	using Framework.Utility;

	public class LayoutEditingZoomStepLayoutModifier : ILayoutEditingZoomStepLayoutModifier
	{
		public RectangleF GetZoomedCellRectangle(RectangleF[] startLayout, int zoomedCellIndex)
		{
			// The cell is returned unchanged unless ZoomHelper.HasHorizontalSibling reports a
			// neighbour.
			if (!ZoomHelper.HasHorizontalSibling(startLayout, zoomedCellIndex))
			{
				return startLayout[zoomedCellIndex];
			}

			SizeF selectedCellSize = getSelectedCellSize(startLayout, zoomedCellIndex);
			PointF selectedCellLocation = getSelectedCellLocation(startLayout, zoomedCellIndex, selectedCellSize);
			return new RectangleF(selectedCellLocation, selectedCellSize);
		}

		public RectangleF[] GetModifiedLayout(RectangleF[] startLayout, int zoomedCellIndex, out SizeF ratio)
		{
			SizeF smallestCellSize = ZoomHelper.GetSmallestAreaByWidth(startLayout);
			getInitializeParameters(startLayout, zoomedCellIndex, out float xOffset, out float yOffset, out float newSmallestWidth, out float newSmallestHeight);
			// Scale on each axis is the new unit over the old unit; for a 4×4 grid of 0.25 cells
			// with an interior zoomed cell, 0.45 / 0.25 = 1.8.
			ratio = new SizeF(newSmallestWidth / smallestCellSize.Width, newSmallestHeight / smallestCellSize.Height);

			return fillEndLayout(startLayout, xOffset, yOffset, smallestCellSize, newSmallestWidth, newSmallestHeight);
		}

		/// <summary>
		/// Nothing to release; the class has no fields.
		/// </summary>
		public void Dispose()
		{

		}

		/// <summary>
		/// An interior cell gets unit 0.9 / (count - 2) and offset unit - 0.05, so four columns
		/// give 0.45 and 0.40. A cell touching the left or top edge gets offset 0 and unit 0.95 /
		/// (count - 1) ≈ 0.317; one touching the right or bottom edge gets that unit with offset ≈
		/// 0.267. The right and bottom tests run last, so they win when a cell touches both sides.
		/// An out-of-range index keeps the interior values.
		/// </summary>
		private static void getInitializeParameters(RectangleF[] startLayout, int zoomedCellIndex, out float xOffset, out float yOffset, out float newSmallestWidth, out float newSmallestHeight)
		{
			SizeF smallestCellSize = ZoomHelper.GetSmallestAreaByWidth(startLayout);

			int xCount = getHorizontalCellCount(startLayout, smallestCellSize);
			int yCount = getVerticalCellCount(startLayout, smallestCellSize);

			newSmallestWidth = 0.9f / (xCount - 2);
			newSmallestHeight = 0.9f / (yCount - 2);
			xOffset = newSmallestWidth - 0.05f;
			yOffset = newSmallestHeight - 0.05f;
			if (zoomedCellIndex >= 0 && zoomedCellIndex < startLayout.Length)
			{
				if (MathHelper.FloatEqual(startLayout[zoomedCellIndex].X, 0))
				{
					xOffset = 0;
					newSmallestWidth = 0.95f / (xCount - 1);
				}

				if (MathHelper.FloatEqual(startLayout[zoomedCellIndex].Y, 0))
				{
					yOffset = 0;
					newSmallestHeight = 0.95f / (yCount - 1);
				}

				float startLayoutRight = startLayout.Max(cell => cell.Right);
				if (MathHelper.FloatEqual(startLayout[zoomedCellIndex].Right, startLayoutRight))
				{
					newSmallestWidth = 0.95f / (xCount - 1);
					xOffset = newSmallestWidth - 0.05f;
				}

				float startLayoutBottom = startLayout.Max(cell => cell.Bottom);
				if (MathHelper.FloatEqual(startLayout[zoomedCellIndex].Bottom, startLayoutBottom))
				{
					newSmallestHeight = 0.95f / (yCount - 1);
					yOffset = newSmallestHeight - 0.05f;
				}
			}
		}

		private static int getHorizontalCellCount(RectangleF[] startLayout, SizeF smallestCellSize)
		{
			// An empty layout gives a count of 0.
			if (!startLayout.Any())
			{
				return 0;
			}

			// Columns are the right-most edge divided by the unit width, rounded with
			// MathHelper.Round.
			return MathHelper.Round(startLayout.Max(cell => cell.Right) / smallestCellSize.Width);
		}

		private static int getVerticalCellCount(RectangleF[] startLayout, SizeF smallestCellSize)
		{
			if (!startLayout.Any())
			{
				return 0;
			}

			return MathHelper.Round(startLayout.Max(cell => cell.Bottom) / smallestCellSize.Height);
		}

		/// <summary>
		/// Maps each cell's grid position onto the new unit: x = -xOffset + newWidth × (X /
		/// unitWidth), with the width scaled by the same factor. In the 4×4 interior case a cell at
		/// X = 0.5 lands at -0.40 + 0.45 × 2 = 0.50 with width 0.45. Cells at exactly 0 take
		/// -xOffset, the same value the formula gives.
		/// </summary>
		private static RectangleF[] fillEndLayout(RectangleF[] startLayout, float xOffset, float yOffset, SizeF smallestCellSize, float newSmallestWidth, float newSmallestHeight)
		{
			RectangleF[] localRectangles = new RectangleF[startLayout.Length];
			for (int count = 0; count < startLayout.Length; count++)
			{
				float xValue;
				if (startLayout[count].X == 0)
				{
					xValue = -xOffset;
				}
				else
				{
					xValue = -xOffset + newSmallestWidth * startLayout[count].X / smallestCellSize.Width;
				}

				float yValue;
				if (startLayout[count].Y == 0)
				{
					yValue = -yOffset;
				}
				else
				{
					yValue = -yOffset + newSmallestHeight * startLayout[count].Y / smallestCellSize.Height;
				}

				RectangleF rc = startLayout[count];
				float width = rc.Width / smallestCellSize.Width * newSmallestWidth;
				float height = rc.Height / smallestCellSize.Height * newSmallestHeight;
				localRectangles[count] = new RectangleF(xValue, yValue, width, height);
			}

			return localRectangles;
		}

		private PointF getSelectedCellLocation(RectangleF[] startLayout, int zoomedCellIndex, SizeF selectedCellSize)
		{
			// A cell already full width or full height is placed at the origin.
			if (MathHelper.FloatEqual(selectedCellSize.Width, 1, 3) || MathHelper.FloatEqual(selectedCellSize.Height, 1, 3))
			{
				return new PointF(0, 0);
			}

			// Otherwise the cell is shifted to stay within 0..1: X = 0.8 with width 0.5 becomes
			// 0.5.
			float x = startLayout[zoomedCellIndex].X;
			if (x < 0)
			{
				x = 0;
			}

			if (x + selectedCellSize.Width > 1)
			{
				x = 1 - selectedCellSize.Width;
			}

			float y = startLayout[zoomedCellIndex].Y;
			if (y < 0)
			{
				y = 0;
			}

			if (y + selectedCellSize.Height > 1)
			{
				y = 1 - selectedCellSize.Height;
			}

			return new PointF(x, y);
		}

		private SizeF getSelectedCellSize(RectangleF[] startLayout, int zoomedCellIndex)
		{
			float width = startLayout[zoomedCellIndex].Width;
			float height = startLayout[zoomedCellIndex].Height;
			// If either side exceeds 1, both sides are set to 1, so the cell becomes the whole
			// unit square.
			if ((MathHelper.FloatCompare(width, 1, 3) > 0) || (MathHelper.FloatCompare(height, 1, 3) > 0))
			{
				width = 1;
				height = 1;
				return new SizeF(width, height);
			}

			return new SizeF(width, height);
		}
	}
}
