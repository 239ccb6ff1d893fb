using System.Windows.Automation.Provider;

namespace DRAREREX.Framework.Utility.CustomUIA
{
    /// <summary>
    /// Simple UIA provider interface
    /// </summary>
    public interface ISimpleProvider: IRawElementProviderSimple
    {
        /// <summary>
        /// Property name kept as spelled; implementers must match it exactly.
        /// </summary>
        bool IsControlSutableToBePresented { get; }
    }
}
