using System;

namespace garvito.ngp.BusinessLayer
{
    /// <summary>
    /// Raised by a host that asks the user interface to perform an action.
    /// </summary>
    public class GuiActionArgs : EventArgs
    {
    }
}
