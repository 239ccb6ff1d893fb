/*
 * A file browser editor that keeps the base view and controller unchanged, except that the view
 * does not offer creating a new file.
 */
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.FileBrowser;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors
{
    public class RemoteFileBrowserEditor : FileBrowserEditor
    {
        protected override IFileBrowserView CreateFileBrowserView(IWinFormsControlsFactory controlsFactory)
        {
            var fileBrowserView = base.CreateFileBrowserView(controlsFactory);
            fileBrowserView.CanCreateNewFile = false; //не нужно создавать новый файл.
            return fileBrowserView;
        }
    }
}
