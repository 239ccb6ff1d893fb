using System;

namespace DRAREREX.Framework.UI.Contracts.Controllers
{
    public partial interface ILayoutSelectorController
    {
        /// <summary>
        /// Raised when editing ends with the edited layout saved (123 MonitorConfigurationController applies it to the
        /// active extra screen).
        /// </summary>
        event EventHandler LayoutSaved;
    }
}
