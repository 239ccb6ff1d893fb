/*
 * Editor for new-archive type descriptors; it adds nothing to BaseArchiveEditor except fixing the
 * type argument and passing the controls factory on.
 */
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.ArchiveConfigurationDialog
{
  public sealed class NewArchiveEditor : BaseArchiveEditor<INewArchiveTypeDescriptor>
  {
    public NewArchiveEditor(IWinFormsControlsFactory winFormsControlsFactory) : base(winFormsControlsFactory)
    {
    }
  }
}
