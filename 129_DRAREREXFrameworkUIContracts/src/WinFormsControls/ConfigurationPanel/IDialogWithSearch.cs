/*
 * Exposes a dialog's search panel and its searchable objective tree view.
 */
namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel
{
    using TreeView;
    using TreeView.SearchPanel;

    public interface IDialogWithSearch
    {
        ISearchPanel SearchPanel { get; }

        IObjectiveTreeViewWithSearch TreeViewWithSearch { get; }
    }
}
