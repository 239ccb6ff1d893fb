using System;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Utility.Wizard.Contracts
{
    /// <summary>
    /// The wizard window: it shows the page it is given and turns the user's clicks into events.
    /// </summary>
    public interface IWizardView
    {
        event EventHandler NextPageRequested;

        event EventHandler PreviousPageRequested;

        event EventHandler FinalPageClosing;

        /// <summary>
        /// Raised when the user aborts; the data is true when the window is closing.
        /// </summary>
        event DataEventHandler<bool> ProcessAborted;

        IPage Page { get; set; }

        /// <summary>
        /// Hides the navigation buttons while a long operation runs on the page, and shows them again.
        /// </summary>
        void ShowButtons(bool show);

        void Close();
    }
}
