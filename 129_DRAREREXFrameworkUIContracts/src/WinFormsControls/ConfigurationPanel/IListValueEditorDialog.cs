/*
 * Declares a dialog for picking values of type T. DisabledValues is settable, while SelectedValues
 * can only be read.
 */
namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel
{
    using System.Collections.Generic;

    public interface IListValueEditorDialog<T> : IWinFormsControl
    {
        IReadOnlyCollection<T> SelectedValues { get; }

        string Title { get; set; }

        IReadOnlyCollection<T> DisabledValues { get; set; }
    }
}
