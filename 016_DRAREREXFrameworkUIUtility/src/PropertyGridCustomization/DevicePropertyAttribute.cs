/*
 * Empty, sealed marker attribute that carries no data and sets no usage limits.
 */
using System;

namespace DRAREREX.Framework.UI.Utility.PropertyGridCustomization
{
    public sealed class DevicePropertyAttribute : Attribute
    {}
}
