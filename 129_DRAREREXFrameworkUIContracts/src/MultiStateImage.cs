/*
 * Holds one CompositeImage per state and exposes the one selected by State, along with shared
 * size, tiling and color settings. Images can come from resource names with per-state suffixes,
 * from a file, a single resource, a bitmap, or a list of colors. Size and color reads come from
 * the first image, while IsTiled and Color writes go to every image. HelpText adds the current
 * values to the base help text.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.CustomUIA;

namespace DRAREREX.Framework.UI.Contracts
{
  public class MultiStateImage : UIAHelpTextSupport, IDisposable
  {
    #region fields

    private readonly List<CompositeImage> _images;
    private int _state;
    #endregion

    #region ctor

    public MultiStateImage(string baseName, IEnumerable<string> stateNames, bool stretch = false)
    {
      // States whose images cannot be found are dropped, so state indices count only the images
      // found; for example, names a, b and c with b missing leave two states.
      _images = stateNames.Select(s => new CompositeImage(getImageName(baseName, s), stretch)).Where(image => !image.IsEmpty).ToList();
    }

    public MultiStateImage(bool stretch, string fileName)
    {
      _images = new List<CompositeImage> { new CompositeFileImage(fileName, stretch) };
    }

    public MultiStateImage(string name, bool stretch = false)
    {
      _images = new List<CompositeImage> { new CompositeImage(name, stretch) };
    }

    public MultiStateImage(Bitmap image, bool stretch = false)
    {
      _images = new List<CompositeImage> { new CompositeImage(image, stretch) };
    }

    public MultiStateImage(IEnumerable<Color> colors)
    {
      _images = colors.Select(color => new CompositeImage(color)).ToList();
    }
    #endregion

    #region props

    public Size MinSize
    {
      get
      {
        return IsEmpty ? Size.Empty : _images[0].MinSize;
      }
    }

    public Size SumSize
    {
      get
      {
        return IsEmpty ? Size.Empty : _images[0].SumSize;
      }
    }

    public int State
    {
      get
      {
        return _state;
      }
      set
      {
        // Passed through FitToInterval with bounds 0 and StatesCount - 1; with no images it is
        // forced to 0.
        _state = IsEmpty ? 0 : value.FitToInterval(0, _images.Count - 1);
      }
    }

    public int StatesCount
    {
      get { return _images.Count; }
    }

    public CompositeImage  CurrentImage
    {
      get
      {
        // When there is no image for the current state, a new empty color-only image is returned
        // instead of throwing, so this getter never returns null.
        if (_images.Count <= _state)
        {
          return new CompositeImage(Color.Empty);
        }
        return _images[_state];
      }
    }

    public bool IsEmpty
    {
      get
      {
        return _images.Count == 0;
      }
    }

    public bool IsTiled
    {
      get
      {
        return !IsEmpty && _images[0].IsTiled;
      }
      set
      {
        _images.ForEach(image => image.IsTiled = value);
      }
    }

    public Color Color
    {
      get
      {
        return IsEmpty ? Color.Empty : _images[0].Color;
      }
      set
      {
        _images.ForEach(image => image.Color = value);
      }
    }
    #endregion

    #region funcs

    /// <summary>
    /// Disposes each composite image and then empties the list, leaving zero states.
    /// </summary>
    public void Dispose()
    {
      foreach (CompositeImage image in _images)
      {
        image.Dispose();
      }
      _images.Clear();
    }

    private string getImageName(string name, string state)
    {
      return $"{name}_{state}";
    }

    public override HelpText HelpText
    {
      get
      {
        HelpText retval = base.HelpText;
        retval.AddValue("State", State);
        retval.AddValue("StatesCount", StatesCount);
        retval.AddValue("IsEmpty", IsEmpty);
        retval.AddValue("IsTiled", IsTiled);
        retval.AddValue("Color", Color);
        retval.AddValue("CurrentImage.ImagesCommonName", CurrentImage == null ? null : CurrentImage.ImagesCommonName);
        return retval;
      }
    }
    #endregion
  }
}
