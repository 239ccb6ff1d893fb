using System;
using System.Windows.Forms;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.WinFormControls.Pickers
{
    /// <summary>
    /// The picker as its display adapter sees it: the control to fill, its read-only state and
    /// its error message.
    /// </summary>
    public interface IPickerControl
    {
        Control Control { get; }

        bool IsReadOnly { get; }

        event EventHandler ReadOnlyChanged;

        /// <summary>
        /// Carries the new error message; null or empty clears the error.
        /// </summary>
        event EventHandler<DataEventArgs<string>> ErrorStatusChanged;
    }
}
