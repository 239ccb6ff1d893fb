/*
 * Unsigned-integer converter that offers the frame rates 1, 5, 10, 15, 20 and 25 as a suggested
 * list in a property grid.
 */
using System.ComponentModel;

namespace DRAREREX.System.Configuration.Controllers.Archives.Descriptors
{
  public class PossibleFrameRatesTypeConverter : UInt32Converter
  {
    #region Instance fields
    uint[] _farameRateDefaultValues = {1, 5, 10, 15, 20, 25 };
    #endregion

    #region Constructors
    public PossibleFrameRatesTypeConverter() 
      : base()
    {}
    #endregion

    public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
    {
      return true;
    }

    /// <summary>
    /// The list is not exclusive, so the user may also enter any other value the base converter
    /// accepts.
    /// </summary>
    public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
    {
      return false;
    }

    public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
    {
      return new StandardValuesCollection(_farameRateDefaultValues);
    }
  }
}
