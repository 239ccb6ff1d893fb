/*
 * Builds an image from one, three or nine bitmaps found by name suffix, and lays them out as a
 * grid that can be stretched to fill a rectangle. The constructor probes for a single image, then
 * a left/center/right strip, then a top/center/bottom strip, then a 3x3 grid. After a layout is
 * found, setup records each column's width and each row's height as RowData entries. GetPortions
 * walks that grid: fixed cells get their natural size and stretchable cells share the leftover
 * space equally. A color-only instance holds no bitmaps and reports IsEmpty.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.Framework.UI.Contracts
{
  public class CompositeImage : IDisposable
  {
    #region fields

    /// <summary>
    /// Suffixes appended to the base name, as in name_left or name_left_top; the first entry of
    /// each array is the probe that picks the layout.
    /// </summary>
    private static readonly string[] HORISONTAL_POSITIONS = { "left", "center", "right" };
    private static readonly string[] VERTICAL_POSITIONS = { "top", "center", "bottom" };

    private List<Bitmap> _images;
    /// <summary>
    /// Index 0 holds one entry per column (widths) and index 1 one entry per row (heights); their
    /// counts define the grid size.
    /// </summary>
    private readonly List<RowData>[] _rowData = new[] { new List<RowData>(), new List<RowData>() };

    #endregion

    #region ctor

    /// <summary>
    /// Tries the layouts in order and stops at the first whose probe exists. If no probe exists, or
    /// any part of the chosen layout is missing, setup stores nothing and the instance stays empty.
    /// </summary>
    public CompositeImage(string name, bool stretch = false)
    {
      Bitmap image = GetImage(name);
      if (image != null)
      {
        setup(name, new List<Bitmap> { image }, 1);
      }
      else if (GetImage(getImageName(name, HORISONTAL_POSITIONS[0])) != null)
      {
        setup(name, HORISONTAL_POSITIONS.Select(pos => GetImage(getImageName(name, pos))).ToList(), 3);
      }
      else if (GetImage(getImageName(name, VERTICAL_POSITIONS[0])) != null)
      {
        setup(name, VERTICAL_POSITIONS.Select(pos => GetImage(getImageName(name, pos))).ToList(), 1);
      }
      else if (GetImage(getImageName(name, HORISONTAL_POSITIONS[0], VERTICAL_POSITIONS[0])) != null)
      {
        // Images are ordered row by row: the three top parts, then the center row, then the bottom
        // row.
        setup(name, VERTICAL_POSITIONS.SelectMany(posV => HORISONTAL_POSITIONS.Select(posH => GetImage(getImageName(name, posH, posV)))).ToList(), 3);
      }
      if (stretch)
      {
        SetStretch();
      }
    }

    public CompositeImage(Bitmap image, bool stretch = false)
    {
      setup(null, new List<Bitmap> { image }, 1);
      if (stretch)
      {
        SetStretch();
      }
    }

    public CompositeImage(Color color)
    {
      Color = color;
    }

    #endregion

    #region props

    private int columns
    {
      get
      {
        return _rowData[0].Count;
      }
    }

    private int rows
    {
      get
      {
        return _rowData[1].Count;
      }
    }

    public Color Color
    {
      get;
      set;
    }

    public string ImagesCommonName
    {
      get;
      private set;
    }

    public bool IsTiled
    {
      get;
      set;
    }

    public bool IsEmpty
    {
      get
      {
        return !(_images ?? Enumerable.Empty<Bitmap>()).Any();
      }
    }

    /// <summary>
    /// Only a dimension with a single entry is made stretchable; a three-part dimension already
    /// stretches its middle part.
    /// </summary>
    public void SetStretch()
    {
      for (int dimension = 0; dimension < 2; dimension++)
      {
        if (_rowData[dimension].Count == 1)
        {
          _rowData[dimension][0].CanStretch = true;
        }
      }
    }

    public Size MinSize
    {
      get
      {
        return new Size(minSize(0).Round(), minSize(1).Round());
      }
    }

    public Size SumSize
    {
      get
      {
        return new Size(_rowData[0].Sum(r => r.Size).Round(), _rowData[1].Sum(r => r.Size).Round());
      }
    }

    /// <summary>
    /// Example: column widths 10, 4 and 10 with the middle one stretchable and a bounds width of
    /// 100 give a fixed minimum of 20 and a middle share of 80, so the cells span 0-10, 10-90 and
    /// 90-100.
    /// </summary>
    public IEnumerable<ImagePortion> GetPortions(RectangleF bounds)
    {
      double y = bounds.Top;
      for (int row = 0; row < rows; row++)
      {
        RowData rowData1 = _rowData[1][row];
        double yEnd = y + (rowData1.CanStretch ? stretchedSize(bounds.Height, 1) : rowData1.Size);
        double x = bounds.Left;
        for (int column = 0; column < columns; column++)
        {
          RowData rowData0 = _rowData[0][column];
          double xEnd = x + (rowData0.CanStretch ? stretchedSize(bounds.Width, 0) : rowData0.Size);
          yield return new ImagePortion
                       {
                         Image = this[column, row],
                         Bounds = RectangleF.FromLTRB((float)x, (float)y, (float)xEnd, (float)yEnd)
                       };
          x = xEnd;
        }
        y = yEnd;
      }
    }
    #endregion

    #region funcs

    public void Dispose()
    {
      _images?.Clear();
    }

    private string getImageName(string name, string position)
    {
      return $"{name}_{position}";
    }

    private string getImageName(string name, string positionH, string positionV)
    {
      return $"{name}_{positionH}_{positionV}";
    }

    private double stretchedSize(double size, int dimension)
    {
      int count = stretchedCount(dimension);
      if (count <= 0)
      {
        return 0d;
      }
      // Leftover space is split evenly among the stretchable entries, and is clamped at zero when
      // the bounds are smaller than the fixed parts, so fixed parts then overflow.
      return Math.Max(0d, (size - minSize(dimension)) / count);
    }

    private double minSize(int dimension)
    {
      return _rowData[dimension].Sum(r => r.CanStretch ? 0d : r.Size);
    }

    private int stretchedCount(int dimension)
    {
      return _rowData[dimension].Count(r => r.CanStretch);
    }

    private void setup(string imagesCommonName, List<Bitmap> images, int columns)
    {
      // A partially found layout is rejected as a whole, leaving Color, ImagesCommonName and the
      // images unset.
      if (images.All(image => image != null))
      {
        Color = Color.White;
        ImagesCommonName = imagesCommonName;
        _images = images;
        int rows = images.Count / columns;
        // Columns must be filled first, because row heights are read through the indexer, which
        // uses the column count to find each row's first image.
        fillRowData(0, columns);
        fillRowData(1, rows);
      }
    }

    /// <summary>
    /// Row-major lookup: in a 3x3 grid, column 2 of row 1 is image 1 * 3 + 2 = 5.
    /// </summary>
    public Bitmap this[int column, int row]
    {
      get
      {
        return _images[row * columns + column];
      }
    }

    private void fillRowData(int dimension, int count)
    {
      for (int i = 0; i < count; i++)
      {
        // Only inner entries are stretchable, so with three parts just the center one stretches,
        // and with one part none does until SetStretch is called.
        _rowData[dimension].Add(new RowData
                                {
                                  Size = dimension == 0 ? this[i, 0].Width : this[0, i].Height,
                                  CanStretch = i > 0 && i < count - 1
                                });
      }
    }

    protected virtual Bitmap GetImage(string name)
    {
      IResourceManager resourceManager = ServiceLocator.GetInstance<IResourceManager>();
      if (resourceManager.ContainResource(name))
      {
        Bitmap resource = resourceManager.GetResource(name);
        resource.Tag = name;
        return resource;
      }
      return null;
    }
    #endregion

    public class ImagePortion
    {
      public Bitmap Image;
      public RectangleF Bounds;

      /// <summary>
      /// True when the bounds are wider or taller than the bitmap.
      /// </summary>
      public bool IsTiled
      {
        get
        {
          return Bounds.Width > Image.Width || Bounds.Height > Image.Height;
        }
      }
    }

    private class RowData
    {
      #region fields

      public double Size;
      public bool CanStretch;

      #endregion
    }
  }
}
