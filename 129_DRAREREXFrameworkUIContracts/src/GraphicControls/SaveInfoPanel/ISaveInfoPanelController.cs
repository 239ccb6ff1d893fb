/*
 * Declares a disposable controller with calls announcing configuration loading and its completion.
 */
using System;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.SaveInfoPanel
{
    public interface ISaveInfoPanelController : IDisposable
    {
        void ShowInfoAboutConfigurationLoading();
        void ShowInfoAboutConfigurationLoaded();
    }
}
