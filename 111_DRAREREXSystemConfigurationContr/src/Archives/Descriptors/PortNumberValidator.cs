using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using System;
using DRAREREX.Framework.UI.Contracts;

namespace DRAREREX.System.Configuration.Controllers.Archives.Descriptors
{
  public class PortNumberValidator : IValidator
  {
    public void Validate(object value)
    {
      // Anything that is not an int, or any int above short.MaxValue (32767), is rejected,
      // although the message states a range of 0 to ushort.MaxValue.
      if (!(value is int) || (int)value > short.MaxValue)
        Guard.ThrowException(new ArgumentException(StringResources.SettingsPropertyDescriptor_ValueShouldBeInRangeWithParametersFormat(0, ushort.MaxValue)));
    }
  }
}
