/*
 * Immutable pair of decimal low and high bounds. The parameterless form spans the whole decimal
 * range, and the other constructor rejects a low value greater than the high one.
 */
using System.ComponentModel;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.NumericControl
{
  public sealed class NumericLegitimateValues
  {
    #region fields

    private readonly decimal _low;
    private readonly decimal _high;

    #endregion
    
    #region ctor

    public NumericLegitimateValues()
    {
      _low = decimal.MinValue;
      _high = decimal.MaxValue;
    }

    /// <summary>
    /// Equal bounds pass the check, for example (5, 5).
    /// </summary>
    public NumericLegitimateValues(decimal low, decimal high)
    {
      checkIntegrity(low, high);

      _low = low;
      _high = high;
    }
    
    #endregion

    #region props

    public static NumericLegitimateValues Default
    {
      get
      {
        // Returns a new full-range instance on every read.
        return new NumericLegitimateValues();
      }
    }

    public decimal Low
    {
      get
      {
        return _low;
      }
    }

    public decimal High
    {
      get
      {
        return _high;
      }
    }
    
    #endregion

    #region funcs

    public override string ToString()
    {
      return "{" + _low + "; " + _high + "}";
    }

    private void checkIntegrity(decimal low, decimal high)
    {
      if (low > high)
      {
        // InvalidEnumArgumentException derives from ArgumentException, so callers catching
        // ArgumentException also catch this.
        throw new InvalidEnumArgumentException(string.Format("The minimal range value [{0}] is greater than its maximal value [{1}].", low, high));
      }
    }

        #endregion
    }
}
