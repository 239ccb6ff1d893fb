/*
 * Defines one wizard page: its header texts, its Windows Forms content control and flags for which
 * navigation buttons are available, plus an event through which the page itself can ask to
 * advance.
 */
using System.Windows.Forms;
using System;
using System.ComponentModel;

namespace DRAREREX.Application.LicenseTool.Contracts {
    public interface IPage : INotifyPropertyChanged {
        event EventHandler NextPageRequested;

        String Header { get; }
        String HeaderDescription { get; }
        Boolean IsFinishPage { get; }
        Boolean IsNextPageAvailable { get; }
        Boolean IsPreviousPageAvailable { get; }
        Boolean IsCancelAvailable { get; }
        Control Content { get; }        
    }
}
