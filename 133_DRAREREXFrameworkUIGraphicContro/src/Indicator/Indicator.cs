using System;
using System.Collections.Generic;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ImageBox;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Indicator;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.Indicator
{
  /// <summary>
  ///   Represents an indicator that can display a number of values that are represented by boxes.
  /// </summary>
  public class Indicator : Widget.Widget, IIndicator
  {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="Indicator"/> class.
    /// </summary>
    /// <param name="skinId">The skin id.</param>
    /// <param name="factory">The factory.</param>
    /// <param name="renderer">The renderer.</param>
    public Indicator(string skinId, IGraphicControlsFactory factory, IGraphicControlRenderer renderer)
      : base(skinId, renderer, factory.LayerFactory)
    {
      _factory = factory.ArgumentNotNull("factory");
      _audioTrackingValueThrottling = new AudioTrackingValueThrottling();

      _layout = new SpringLayout();
      Layout = _layout;

      _levelBoxCollection = new List<IImageBox>();
    }

    #endregion


    #region IIndicator Members

    /// <summary>
    ///   Gets or sets collection of filenames which represent box images for indicator levels.
    /// </summary>
    /// <value>String array of filenames</value>
    public string[] LevelImageCollection
    {
      get
      {
        return _levelImageCollection;
      }
      set
      {
        _levelImageCollection = value;
      }
    }

    /// <summary>
    /// Gets or sets the minimum possible  value that indicator can represent.
    /// </summary>
    public int MinValue
    {
      get
      {
        return _minValue;
      }
      set
      {
        _minValue = value;
      }
    }

    /// <summary>
    /// Gets or sets the maximum possible  value that indicator can represent.
    /// </summary>
    public int MaxValue
    {
      get
      {
        return _maxValue;
      }
      set
      {
        _maxValue = value;
      }
    }

    /// <summary>
    /// Gets or sets indicator level
    /// </summary>
    /// <value> Possible values are in the range [MinValue, MaxValue]</value>
    public int Level
    {
      get
      {
        return _level;
      }
      set
      {
        // The incoming value is clamped first, so the equality check below compares against the
        // value actually stored; 150 above a [0,100] range becomes 100.
        value = value.FitToInterval(_minValue, _maxValue);
        if (_level != value)
        {
          setLevel(value);
        }
      }
    }

    #endregion


    #region IGraphicControl Members
    /// <summary>
    /// Makes control opaque or transparent.
    /// </summary>
    /// <param name="alpha"></param>
    public void SetAlpha(byte alpha)
    {
      BackgroundAlpha = alpha;
      // Each box gets both image and background alpha so the whole meter fades together.
      foreach (var box in _levelBoxCollection)
      {
        box.Alpha = alpha;
        box.BackgroundAlpha = alpha;
      }
    }

    #endregion

    #region Protected Methods
    /// <summary>
    ///  Applies indicator skin.
    /// </summary>
    protected override void OnSkinApplied()
    {
      createBoxes();
      // Reapplied so newly created boxes take the current alpha instead of their default.
      SetAlpha(BackgroundAlpha);
      base.OnSkinApplied();
    }

    protected override void ProcessPrepareScene()
    {
      if (_lastThrottleValueTime != DateTime.MinValue)
      {
        // Math.Abs also covers a clock set backwards; the check runs on every scene preparation,
        // so the reset happens within one frame after the second elapses.
        if (Math.Abs((DateTime.Now - _lastThrottleValueTime).TotalSeconds) >= 1)
        {
          // The emptied meter stands for the minimum level, so a later level equal to the one
          // shown before is set again.
          _level = _minValue;
          _currentDisplayedBoxCount = 0;
          setVisibilityOfLevelBoxes();
        }
      }
      base.ProcessPrepareScene();
    }

    #endregion

    #region IDisposable Members
    /// <summary>
    /// Destroys indicator boxes.
    /// </summary>
    public override void Dispose()
    {
      destroyBoxes();
      base.Dispose();
    }
    #endregion

    #region Private Methods
    /// <summary>
    /// Change visibility state of level boxes.
    /// </summary>
    private void setVisibilityOfLevelBoxes()
    {
      for (int i = 0; i < _levelBoxCollection.Count; i++)
        _levelBoxCollection[i].IsVisible = (i < _currentDisplayedBoxCount);
    }

    /// <summary>
    /// Destroys indicator boxes.
    /// </summary>
    private void destroyBoxes()
    {
      // The boxes are owned here and disposed with the indicator.
      foreach (var box in _levelBoxCollection)
      {
        box.Dispose();
      }
      _levelBoxCollection.Clear();
      _layout.DiscardConstraints();
    }

    /// <summary>
    /// Create indicator boxes.
    /// </summary>
    private void createBoxes()
    {
      // Old boxes and their constraints are removed first, so reapplying a skin never leaves stale
      // boxes; with no images the indicator ends up with no boxes.
      destroyBoxes();
      if (_levelImageCollection == null || _levelImageCollection.Length == 0)
        return;

      int totalHeight = 0;
      for (int i = 0; i < _levelImageCollection.Length; i++)
      {
        var box = _factory.CreateImageBox(string.Empty);
        box.Image = _levelImageCollection[i];
        box.Size = ResourceManager.GetResourceSize(_levelImageCollection[i]);
        // Boxes are chained left to right, so the total width is the sum of image widths even
        // though the variable says height; the indicator height comes from the first image only.
        totalHeight += ResourceManager.GetResourceSize(_levelImageCollection[i]).Width;
        if (i == 0)
          _layout.SetConstraint(Edge.Left, box, 0, Edge.Left, this);
        else
          _layout.SetConstraint(Edge.Left, box, 0, Edge.Right, _levelBoxCollection[i - 1]);

        Controls.Add(box);
        box.Layer = Layer;
        _levelBoxCollection.Add(box);
      }

      Size = new global::System.Drawing.Size(totalHeight, ResourceManager.GetResourceSize(_levelImageCollection[0]).Height);
      setVisibilityOfLevelBoxes();
    }

    /// <summary>
    /// Sets level
    /// </summary>
    /// <param name="value">value</param>
    private void setLevel(int value)
    {
      // A value the throttle treats as empty is not shown; only the time is recorded, and
      // ProcessPrepareScene empties the meter once a second has passed without a non-empty value.
      if (_audioTrackingValueThrottling.ThrottleEmptyValue(value))
      {
        _lastThrottleValueTime = DateTime.Now;
        return;
      }

      // A non-empty value cancels any pending reset to empty.
      _lastThrottleValueTime = DateTime.MinValue;
      _level = value;

      // With equal bounds the range is zero and the division would not be finite, so the visible
      // boxes are left as they were.
      if (_minValue != _maxValue)
      {
        // The count is rounded up, so any level above the minimum shows at least one box; for
        // range [0,100], 10 boxes and level 31 this gives ceil(3.1) = 4.
        double displayedBoxes = Math.Ceiling((double)(_level - _minValue) / (_maxValue - _minValue) * _levelBoxCollection.Count);
        _currentDisplayedBoxCount = (int)displayedBoxes;
        setVisibilityOfLevelBoxes();
      }
      Invalidate();
    }

    #endregion

    #region Private Fields
    private string[] _levelImageCollection;
    private readonly IList<IImageBox> _levelBoxCollection;
    private int _level;
    private readonly IGraphicControlsFactory _factory;
    private readonly SpringLayout _layout;
    private DateTime _lastThrottleValueTime = DateTime.MinValue;
    private int _minValue;
    private int _maxValue;
    private int _currentDisplayedBoxCount;
    private readonly AudioTrackingValueThrottling _audioTrackingValueThrottling;

    #endregion
  }
}
