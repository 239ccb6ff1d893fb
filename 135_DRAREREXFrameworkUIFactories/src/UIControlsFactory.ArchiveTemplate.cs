using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.ArchiveConfigurationDialog;

namespace DRAREREX.Framework.UI.Factories
{
    /// <summary>
    /// The older archive template's editor (IWinFormsControlsFactory.ArchiveTemplate.cs).
    /// </summary>
    public partial class UIControlsFactory
    {
        public IBaseObjectEditor CreateArchiveTemplateEditor()
        {
            return new ArchiveTemplateEditor(this);
        }
    }
}
