/*
 * Lays out a row-major grid of bitmaps, keeping a size and a stretch flag per column and per row.
 * Callers run Setup, optionally SetStretch, then InitProperties, since the cached sizes depend on
 * the flags. GetPortions splits a target rectangle into one rectangle per cell, fixed cells taking
 * their bitmap size and stretchable ones sharing the leftover space equally.
 */
using System.Collections.Generic;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Images;
using System.Drawing;
using System.Linq;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.Images
{
    public class CompositeImageWrapper
    {
        public bool IsEmpty { get; private set; }

        public IReadOnlyList<IBitmapWrapper> Images { get; private set; }

        public string Name { get; set; }
        
        public string Key { get; }

        /// <summary>
        /// Index 0 holds column widths and index 1 row heights; the dimension number passed to the
        /// helpers selects between them.
        /// </summary>
        private readonly List<RowData>[] _rowData =
        {
            new List<RowData>(),
            new List<RowData>()
        };

        private int ColumnsCount => _rowData[0].Count;

        private int RowsCount => _rowData[1].Count;

        public CompositeImageWrapper(string key)
        {
            Key = key;
        }

        public void Setup(string name, List<IBitmapWrapper> images, int columns)
        {
            // If any image is null nothing is set, so Images stays null and the grid has no rows
            // or columns.
            if (images.All(image => image != null))
            {
                Images = images;
                Name = name;

                // Integer division, e.g. 9 images in 3 columns give 3 rows.
                var rows = images.Count / columns;

                // Columns must be filled first: reading row heights goes through the indexer,
                // which multiplies by the column count already recorded.
                fillRowData(0, columns);
                fillRowData(1, rows);
            }
        }

        public void InitProperties()
        {
            IsEmpty = Images.IsNullOrEmpty() || Images.All(i => i.IsNullOrEmpty());

            // E.g. widths 10, 4, 10 with the middle one stretchable give a MinSize width of 20 and
            // a SumSize width of 24.
            MinSize = new Size(minSize(0).Round(), minSize(1).Round());
            SumSize = new Size(_rowData[0].Sum(r => r.Size).Round(), _rowData[1].Sum(r => r.Size).Round());
        }
        
        public Size MinSize { get; private set; }
        public Size SumSize { get; private set; }
        
        public IEnumerable<ImagePortion> GetPortions(RectangleF bounds)
        {
            // Stretchable sizes are recomputed from the bounds for each cell; with width 100,
            // minimum 20 and one stretchable column that column gets 80, and bounds smaller than
            // the minimum give it 0 so the fixed cells overflow.
            double y = bounds.Top;

            for(var j = 0; j < RowsCount; ++j)
            {
                var row = _rowData[1][j];
                var yEnd = y + (row.CanStretch ? stretchedSize(bounds.Height, 1) : row.Size);

                double x = bounds.Left;

                for(var i = 0; i < ColumnsCount; ++i)
                {
                    var column = _rowData[0][i];
                    var xEnd = x + (column.CanStretch ? stretchedSize(bounds.Width, 0) : column.Size);

                    yield return new ImagePortion
                    {
                        Image = this[i, j],
                        Bounds = new RectangleF((float)x, (float)y, (float)xEnd - (float)x, (float)yEnd - (float)y)
                    };

                    x = xEnd;
                }

                y = yEnd;
            }
        }

        /// <summary>
        /// A lone entry is both first and last, so fillRowData left it fixed; this makes a single
        /// row or column fill the bounds.
        /// </summary>
        public void SetStretch()
        {
            for(var d = 0; d < 2; ++d)
            {
                if(_rowData[d].Count == 1)
                {
                    _rowData[d][0].CanStretch = true;
                }
            }
        }

        /// <summary>
        /// Row-major: with 3 columns, cell (1, 2) is Images[7].
        /// </summary>
        public IBitmapWrapper this[int column, int row] => Images[row * _rowData[0].Count + column];

        private void fillRowData(int dimension, int count)
        {
            for(var j = 0; j < count; ++j)
            {
                _rowData[dimension].Add(new RowData
                {
                    Size =
                            dimension == 0 ? this[j, 0].Width : this[0, j].Height,  // координаты битмапы точно совпадают с координатами элемента, если шаблон корректный, строки и столбцы (кроме первой и последней) имеют одинаковые размеры
                    CanStretch = j > 0 && j < count - 1                             // каждая строка/столбец могут быть растянуты, кроме первой и последней
                });
            }
        }

        private double minSize(int dimension) => _rowData[dimension].Sum(r => r.CanStretch ? 0 : r.Size);
        private int stretchedCount(int dimension) => _rowData[dimension].Count(r => r.CanStretch);

        private double stretchedSize(double size, int dimension)
        {
            var count = stretchedCount(dimension);
            if(count <= 0)
            {
                return 0;
            }

            return global::System.Math.Max(size - minSize(dimension), 0) / count;
        }

        private class RowData
        {
            public double Size;
            public bool CanStretch;
        }
    }
}
