namespace DRAREREX.Framework.UI.Controllers
{
    using global::System;
    using Contracts.GraphicControls.SaveInfoPanel;
    using DRAREREX.Framework.BaseUtils;
    using DRAREREX.Framework.UI.LocalizableResources;

    /// <summary>
    /// Shows the configuration loading status on the save info panel and hides the panel when its close
    /// button asks to.
    /// </summary>
    public class SaveInfoPanelController : ISaveInfoPanelController
    {
        private readonly ISaveInfoPanel _saveInfoPanel;

        public SaveInfoPanelController(ISaveInfoPanel saveInfoPanel)
        {
            _saveInfoPanel = Guard.ArgumentNotNull(saveInfoPanel, nameof(saveInfoPanel));
            _saveInfoPanel.RequestToClose += saveInfoPanel_RequestToClose;
        }

        public void ShowInfoAboutConfigurationLoading()
        {
            showInfo(StringResources.TopPanel_ConfigurationLoading);
        }

        public void ShowInfoAboutConfigurationLoaded()
        {
            showInfo(StringResources.TopPanel_ConfigurationLoadingFinished);
        }

        public void Dispose()
        {
            _saveInfoPanel.RequestToClose -= saveInfoPanel_RequestToClose;
        }

        private void showInfo(string info)
        {
            _saveInfoPanel.Info = info;
            _saveInfoPanel.IsVisible = true;
        }

        private void saveInfoPanel_RequestToClose(object sender, EventArgs e)
        {
            _saveInfoPanel.IsVisible = false;
        }
    }
}
