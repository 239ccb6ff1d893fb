using DRAREREX.Framework.UI.GraphicControls.OpenGL.Renderers;
using ICameraSelectorView = DRAREREX.System.Video.Contracts.Controls.CameraSelector.ICameraSelectorView;
using DRAREREX.System.Video.Contracts.Controls.FolderSelector;
using DRAREREX.System.Video.Controls.CameraSelector;

namespace DRAREREX.System.Video.Factories
{
    /// <summary>
    /// The older call shapes of 172's LayoutingPanel.
    /// </summary>
    public partial class VideoControlsFactory
    {
        /// <summary>
        /// The camera selector; the inert one (no cameras, no events) where it is disabled.
        /// </summary>
        public ICameraSelectorView CreateCameraSelectorView(string skinId, bool disableByLicense)
        {
            return disableByLicense
                ? new CameraSelectorMockView(skinId, ControlsFactory, new GraphicControlRenderer()) as ICameraSelectorView
                : new CameraSelectorView(skinId, ControlsFactory, new GraphicControlRenderer());
        }

        /// <summary>
        /// The top panel's folder selector (with its group items), disabled where it is disabled.
        /// </summary>
        public IFolderSelectorView CreateFolderSelectorView(bool createVirtualGroupItem, bool disableByLicense)
        {
            IFolderSelectorView view = CreateFolderSelectorView(createVirtualGroupItem);
            view.IsEnabled = !disableByLicense;
            return view;
        }
    }
}
