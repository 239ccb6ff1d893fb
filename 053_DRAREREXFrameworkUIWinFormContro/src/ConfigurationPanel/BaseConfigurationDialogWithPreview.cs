using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.SystemToolbar;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel
{
    /// <summary>
    /// Base configuration dialog with a device preview.
    /// </summary>
    public abstract class BaseConfigurationDialogWithPreview : BaseConfigurationDialogWithDisplayableObjects, IDialogWithPreview
    {
        #region properties

        /// <summary>
        /// Get device preview
        /// </summary>
        public IDevicePreview DevicePreview { get; }

        #endregion

        #region ctors

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseConfigurationDialogWithPreview"/> class.
        /// </summary>
        /// <param name="skinId">skinId of the control. This information is useful for run time skinning</param>
        /// <param name="tabId">The id of the tab that should be activated when exiting configuration</param>
        /// <param name="controlsFactory">UI controls factory</param>
        /// <param name="frameTimer">Frame timer</param>
        /// <param name="baseDialogFeatures">Flags for customization of dialog styles and features</param>
        protected BaseConfigurationDialogWithPreview(string skinId, ConfigurationTabs tabId, BaseDialogFeatures baseDialogFeatures, IUIControlsFactory controlsFactory, Framework.UI.Contracts.IFrameTimer frameTimer)
            : base(skinId, tabId, baseDialogFeatures)
        {
            // The factory is cast to the WinForms-specific interface because only that interface
            // can create the preview, so passing any other factory throws InvalidCastException.
            // The preview is built once here and is exposed unchanged through DevicePreview.
            DevicePreview = controlsFactory.CreateDevicePreview(frameTimer, true);
        }
        
        #endregion
    }
}
