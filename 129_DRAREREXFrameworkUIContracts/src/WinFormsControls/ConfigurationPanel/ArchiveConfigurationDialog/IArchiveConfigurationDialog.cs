/*
 * Describes what the archive dialog view offers its controller. It can ask yes/no confirmation for
 * formatting drives and for creating empty archives, add a coloured archive image to the tree, and
 * show or hide the editor for a selected element.
 */
using DRAREREX.Framework.UI.Contracts.TreeViewControl;

using DRAREREX.BusinessLayer.Contracts.Configuration;

using System.Drawing;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog
{
    public partial interface IArchiveConfigurationDialog : IConfigurationDialogWithDisplayableObjects, IDialogWithSearch, IDisplayableObjectAction
    {
        IArchiveConfigurationDialogStyle Style { get; }

        bool AskUserConfirmationForFormattingDrives(string attentionMessage);

        bool AskUserConfirmationForCreatingEmptyArchive(string[] emptyArchives);

        void AddArchiveImageToTreeView(IDisplayableObject obj, Color color);

        void ShowEditor(IDisplayableObject selectedElement);

        void HideEditor();
    }
}
