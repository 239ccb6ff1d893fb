/*
 * Draws a volume's blocks as a grid of 8×8 pixel squares on an in-memory bitmap, 64 squares per
 * row, coloured by each block's type string. Types are kept so RemoveSelection can repaint blocks
 * that SelectBlock turned dark green, and idxFromCoord maps a click to an index while outlining
 * that square in white. Drawing changes only the bitmap, so whatever shows Image must be
 * invalidated afterwards.
 */
using System.Drawing;

namespace MMStorageMonitor
{
    public delegate void BlockProcessedHandler(int blockIdx);

    public interface IVolumeView
    {
        void SetBlock(int idx, string type);

        Image Image { get; }

        void RemoveSelection();

        void SelectBlock(int idx);

        int idxFromCoord(int x, int y);

        event BlockProcessedHandler BlockProcessed;
    }

    public class VV
    {
        public static IVolumeView Create(int nBlocks)
        {
            return new VolumeView(nBlocks);
        }
    }

    class VolumeView : IVolumeView
    {
        /// <summary>
        /// Squares per row: 513 / 8 = 64 by integer division, so the last pixel column stays
        /// unused.
        /// </summary>
        int nBlockInRow;

        Size blockSize = new Size(8, 8);
        Size imgSize = new Size(513, 513);

        Bitmap bmp;
        Graphics gra;

        /// <summary>
        /// Type per block index; entries never passed to SetBlock stay null and are repainted
        /// yellow by RemoveSelection.
        /// </summary>
        string[] blocks;

        public event BlockProcessedHandler BlockProcessed;

        public VolumeView(int nBlocks)
        {
            blocks = new string[nBlocks];

            nBlockInRow = imgSize.Width / blockSize.Width;
            // Adds one row beyond the full rows: 1000 blocks give 1000 / 64 + 1 = 16 rows, 128
            // pixels, and an exact multiple such as 128 still gets an extra empty row.
            imgSize.Height = (nBlocks / nBlockInRow + 1) * blockSize.Height;
            // 32 bpp: Mono's libgdiplus shows a 24 bpp bitmap as it was before later drawing into it.
            bmp = new Bitmap(imgSize.Width, imgSize.Height, System.Drawing.Imaging.PixelFormat.Format32bppRgb);
            gra = Graphics.FromImage(bmp);
            gra.FillRectangle(new SolidBrush(Color.LightGray), 0, 0, imgSize.Width, imgSize.Height);
        }

        public void SetBlock(int idx, string type)
        {
            blocks[idx] = type;
            SetBlock(idx, TypeToColor(type));
        }

        public Image Image
        {
            get {
                return bmp;
            }
        }

        public void RemoveSelection()
        {
            for (int i = 0; i < blocks.Length; i++)
            {
                // Restores the type colour, undoing dark green from SelectBlock and the white
                // click outline; BlockProcessed then reports each index from 0 to Length - 1.
                SetBlock(i, blocks[i]);
                if (BlockProcessed != null)
                {
                    BlockProcessed(i);
                }
            }
        }

        public void SelectBlock(int idx)
        {
            SetBlock(idx, Color.DarkGreen);
        }

        int _idx = -1;

        public int idxFromCoord(int x, int y)
        {
            if (_idx > -1)
            {
                gra.DrawRectangle(new Pen(Color.Gray, 0.01f), _idx % nBlockInRow * blockSize.Width, _idx / nBlockInRow * blockSize.Height, blockSize.Width, blockSize.Height);
            }

            // Row times 64 plus column: x = 50, y = 10 gives 1 * 64 + 6 = 70; the result is not
            // limited to the block count.
            _idx = y / blockSize.Height * nBlockInRow + x / blockSize.Width;

            gra.DrawRectangle(new Pen(Color.White, 0.01f), _idx % nBlockInRow * blockSize.Width, _idx / nBlockInRow * blockSize.Height, blockSize.Width, blockSize.Height);

            return _idx;
        }

        Color TypeToColor(string type)
        {
            if (type == "data")
            {
                return Color.Green;
            }
            if (type == "empty")
            {
                return Color.White;
            }
            if (type == "index")
            {
                return Color.Black;
            }
            if (type == "incomplete")
            {
                return Color.GreenYellow;
            }
            if (type == "bad")
            {
                return Color.Red;
            }
            if (type == "invalid")
            {
                return Color.Red;
            }
            // Any other type, null included, is yellow; "bad" and "invalid" share red.
            return Color.Yellow;
        }

        void SetBlock(int idx, Color col)
        {
            // Index 70 lands in column 6, row 1, so x = 48, y = 8; the gray outline restores the
            // grid line.
            gra.FillRectangle(new SolidBrush(col), idx % nBlockInRow * blockSize.Width, idx / nBlockInRow * blockSize.Height, blockSize.Width, blockSize.Height);
            gra.DrawRectangle(new Pen(Color.Gray, 0.01f), idx % nBlockInRow * blockSize.Width, idx / nBlockInRow * blockSize.Height, blockSize.Width, blockSize.Height);
        }
    }
}
