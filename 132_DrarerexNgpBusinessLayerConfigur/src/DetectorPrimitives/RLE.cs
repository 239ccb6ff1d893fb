/*
 * Converts a two-dimensional boolean mask to and from text. The text is RLE, then width,height,
 * then the first cell's value as 1 or 0, then the lengths of alternating runs in row-major order.
 * For example, rows [T,T,F] and [F,T,T] encode as RLE 3,2 1 2 2 2.
 */
namespace Drarerex.Ngp.BusinessLayer.Configuration.DetectorPrimitives
{
    using System;
    using System.Text;

    public class RLE
    {
        public static string Encode(bool[,] mask)
        {
            if (mask == null)
            {
                throw new ArgumentNullException("mask");
            }

            if (mask.GetLength(1) == 0 || mask.GetLength(0) == 0)
            {
                throw new ArgumentException("mask.GetLength(0) and mask.GetLength(1) should be > 0", "mask");
            }

            bool current = mask[0, 0];
            StringBuilder sb = new StringBuilder();
            // Width is the column count, GetLength(1), and is written before the row count,
            // GetLength(0); Decode reads them in the same order.
            sb.Append("RLE").Append(" ").Append(mask.GetLength(1).ToString()).Append(",").Append(mask.GetLength(0).ToString()).Append(" ").Append(current ? "1" : "0");

            int accumulated = 0;
            // foreach over a rectangular array visits rows in turn with the last index fastest,
            // which matches Decode's j / width mapping.
            foreach (bool e in mask)
            {
                if (e == current)
                {
                    accumulated++;
                }
                else
                {
                    current = e;
                    sb.Append(" ").Append(accumulated.ToString());
                    accumulated = 1;
                }
            }

            // Closes the last run, so the string always holds at least one count.
            sb.Append(" ").Append(accumulated.ToString());
            return sb.ToString();
        }

        public static bool[,] Decode(string rle)
        {
            string[] splitted_rle = rle.Split(new char[] { ' ' });

            if (splitted_rle.Length < 4 || splitted_rle[0] != "RLE")
            {
                throw new ArgumentException("bad RLE string");
            }

            string[] size = splitted_rle[1].Split(new char[] { ',' });
            if (size.Length < 2)
            {
                throw new ArgumentException("bad RLE string");
            }

            int width = int.Parse(size[0]);
            int height = int.Parse(size[1]);

            bool current = int.Parse(splitted_rle[2]) != 0;

            // Cells beyond the sum of all runs stay false, and a sum past width * height makes
            // SetValue throw.
            bool[,] mask = new bool[height, width];

            int i = 3;
            int j = 0;
            while (i < splitted_rle.Length)
            {
                int acc = int.Parse(splitted_rle[i]);
                for (int c = 0; c < acc; ++c)
                {
                    // j is the flat row-major index; with width 3, j = 4 gives row 1, col 1.
                    int row = j / width;
                    int col = j - row * width;
                    mask.SetValue(current, row, col);
                    ++j;
                }

                current = !current;
                ++i;
            }

            return mask;
        }
    }
}
