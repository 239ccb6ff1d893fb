/*
 * Immutable chart slice that holds a color and a share given in percent.
 */
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.SliceChart;
using System.Drawing;

namespace DRAREREX.System.Configuration.Controllers.Archives
{
  public class Slice : ISlice
  {
    #region Constants

    private const float MIN_PERCENT_VALUE = 0f;
    private const float MAX_PERCENT_VALUE = 100f;

    #endregion

    #region Constructors

    public Slice(Color color, float percent)
    {
      Color = color;
      // Percent must lie within 0 to 100 inclusive, so 0 and 100 pass and 100.5 is rejected.
      Percent = Guard.ArgumentInRangeInclusive(percent, nameof(percent), MIN_PERCENT_VALUE, MAX_PERCENT_VALUE);
    }

    #endregion

    #region ISlice impl

    public Color Color { get; private set; }

    public float Percent { get; private set; }

    #endregion
  }
}
