/*
 * A global tracker source descriptor exposing only its read-only Source string.
 */
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;

namespace DRAREREX.BusinessLayer.Contracts.Configuration.Protocols
{
    public interface IGlobalTrackerSourceUnitTypeDescriptor : IUnitTypeDescriptor
    {
        string Source { get; }
    }
}
