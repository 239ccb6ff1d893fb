/*
 * Contract exposing a base object descriptor for a macro property.
 */
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;

namespace DRAREREX.BusinessLayer.Contracts.Security
{
    public interface IMacroPropertyDescriptor
    {
        IBaseObjectDescriptor Descriptor { get; }
    }
}
