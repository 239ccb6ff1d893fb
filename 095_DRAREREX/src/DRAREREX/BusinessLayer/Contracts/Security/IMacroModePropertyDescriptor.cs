/*
 * Exposes a nested descriptor for a macro's mode settings.
 */
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;

namespace DRAREREX.BusinessLayer.Contracts.Security
{
    public interface IMacroModePropertyDescriptor
    {
        IBaseObjectDescriptor ModeTypeDescriptor { get; }
    }
}
