using System.Collections.Generic;

namespace DRAREREX.Framework.Utility.CustomUIA
{
    /// <summary>
    /// Simple interface to support UIA fragment
    /// </summary>
    public interface IUIAProviderSupport : IUIAObjectGuidSupport
    {
        /// <summary>
        /// Execute only for Debug build
        /// Pay attention, computation is not so fast and implementation !must not store the result!
        /// </summary>
        bool IsUIAProviderExists { get; }

        /// <summary>
        /// Returns a link onto a IFragmentProvider
        /// </summary>
        IFragmentProvider UIAProvider { get; }

        /// <summary>
        /// List of UIA children
        /// </summary>
        List<IUIAProviderSupport> UIAChildControls { get; }

        /// <summary>
        /// UIA name of the control
        /// </summary>
        string UIAName { get; }

        /// <summary>
        /// UIA automation id of the control
        /// </summary>
        string UIAAutomationId { get; }
    }
}
