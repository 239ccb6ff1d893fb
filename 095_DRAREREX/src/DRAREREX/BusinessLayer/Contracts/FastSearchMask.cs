/*
 * Models a Width by Height grid of on/off cells stored row-major in one flat array, together with
 * start and end indices and a closed flag. It converts screen points to cell indices and selected
 * cells to screen rectangles, sizing each cell from the screen size and the cell count. Clear
 * rebuilds the array and resets the other state, and the constructor calls it.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace DRAREREX.BusinessLayer.Contracts
{
    public class FastSearchMask
    {
        public int Width { get; }
        public int Height { get; }
        /// <summary>
        /// One flag per cell at index row * Width + column; after Clear its length is always Width
        /// * Height.
        /// </summary>
        public bool[] Mask { get; private set; }
        public int StartVector { get; set; }
        public int EndVector { get; set; }
        public bool IsClosed { get; set; }

        /// <summary>
        /// Each access returns a fresh zero-size instance with a zero-length Mask.
        /// </summary>
        public static FastSearchMask Empty => new FastSearchMask(0, 0);
        public bool IsEmpty => Width == 0 && Height == 0;
        public bool IsMaskEmpty 
        {
            // All over an empty array is true, so a grid with no cells also counts as mask-empty.
            get { return IsEmpty || Mask.All(m => !m); }
        }
        
        public FastSearchMask(int width, int height)
        {
            Width = width;
            Height = height;
            Clear();
        }

        public void Clear()
        {
            var mask = new List<bool>();
            for (int i = 0; i < Height * Width; i++)
            {
                mask.Add(false);
            }

            Mask = mask.ToArray();
            // -1 is also what GetMaskVector returns for a point outside the grid.
            StartVector = -1;
            EndVector = -1;
            IsClosed = false;
        }

        public SizeF CalcCellSize(Size videoFrameSize, Size screenSize)
        {
            var width = getCellSize(videoFrameSize.Width, screenSize.Width, Width);
            var height = getCellSize(videoFrameSize.Height, screenSize.Height, Height);

            return new SizeF(width, height);
        }

        public RectangleF[] GetSelectedView(Size frameSize, Rectangle videoRectangle)
        {
            var cells = new List<RectangleF>();
            var cellSize = CalcCellSize(frameSize, videoRectangle.Size);

            int i = 0;
            for (int row = 0; row < Height; row++)
            {
                for (int column = 0; column < Width; column++)
                {
                    // i advances for every cell, selected or not, which keeps it equal to row *
                    // Width + column.
                    if (Mask[i++])
                    {
                        float left = videoRectangle.Left + cellSize.Width * column;
                        float top = videoRectangle.Top + cellSize.Height * row;
                        cells.Add(new RectangleF(left, top, cellSize.Width, cellSize.Height));
                    }
                }
            }
            
            return cells.ToArray();
        }

        public int GetMaskVector(Size videoFrameSize, Size screenSize, Point location)
        {
            if (location.X < 0 || location.Y < 0)
            {
                return -1;
            }

            var cellSize = CalcCellSize(videoFrameSize, screenSize);
            // The int cast truncates, e.g. X 130 with 80-wide cells gives column 1.
            var x = (int) (location.X / cellSize.Width);
            var y = (int) (location.Y / cellSize.Height);
            var vector = GetMaskVector(x, y);

            // Only the flat index is checked against Mask.Length; an index past the end gives -1.
            if (vector < Mask.Length)
            {
                return vector;
            }

            return -1;
        }

        public int GetMaskVector(int x, int y)
        {
            // For y > 0 this equals x + y * Width, e.g. Width 4, x 1, y 2 gives 1 + 2 + 8 - 2 = 9.
            return x + y + (y > 0 ? y * Width - y : 0);
        }

        private float getCellSize(int videoFrameSize, int screenSize, long cellCount)
        {
            // Both branches reduce algebraically to screenSize / cellCount, up to float rounding;
            // e.g. frame 1920, screen 640 and 8 cells gives 640/1920 * 240 = 80.
            if (videoFrameSize > 0)
            {
                //calculate video scale
                return (float)screenSize / videoFrameSize * ((float)videoFrameSize / cellCount);
            }

            return (float)screenSize / cellCount;
        }
    }
}
