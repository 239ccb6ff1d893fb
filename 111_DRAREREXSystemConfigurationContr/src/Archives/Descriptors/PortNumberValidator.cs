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
      // Anything that is not an int, or any int outside 0 to ushort.MaxValue, is rejected,
      // matching the range stated in the message.
      if (!(value is int) || (int)value < 0 || (int)value > ushort.MaxValue)
        Guard.ThrowException(new ArgumentException(StringResources.SettingsPropertyDescriptor_ValueShouldBeInRangeWithParametersFormat(0, ushort.MaxValue)));
    }
  }
}
