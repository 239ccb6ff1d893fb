using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.Utility.Wizard.Contracts
{
    /// <summary>
    /// One wizard page as the view shows it. PropertyChanged tells the view to refresh its
    /// buttons from the availability flags; a page can ask to advance or to close the wizard.
    /// </summary>
    public interface IPage : INotifyPropertyChanged
    {
        event EventHandler NextPageRequested;

        event EventHandler CloseRequested;

        bool IsFinishPage { get; }

        bool IsNextPageAvailable { get; }

        bool IsPreviousPageAvailable { get; }

        bool IsCancelAvailable { get; }

        Control Content { get; }
    }
}
