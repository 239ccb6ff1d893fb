using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.System.Video.Contracts.Controllers.Monitor;
using Monitor = DRAREREX.Framework.UI.Contracts.Monitor;

namespace DRAREREX.Framework.UI.Controllers.MultiMonitor
{
    /// <summary>
    /// The older form creator of the one-window multi-monitor model, which MonitorConfigurationController drives (written
    /// from it): the monitors with their layouts, the extra screens' windows and which screen the shared layout selector
    /// works on. 070's IAdditionalFormCreator (one form controller a screen) is the current one; nothing implements
    /// this one, and nothing creates its controller.
    /// </summary>
    public interface IAdditionalFormCreator
    {
        /// <summary>Raised when a screen's window is opened or closed, or the active screen changes.</summary>
        event EventHandler MonitorConfigurationChanged;

        IList<Monitor> GetMonitorConfiguration();

        /// <summary>The width-to-height ratio of all the screens side by side.</summary>
        float GetTotalAspectRatio();

        void CreateAdditionalForm(Screen screen);

        void CloseAdditionalMonitor(Screen screen);

        /// <summary>Makes the screen's monitor controller the one the layout selector works on, and returns it.</summary>
        ILayoutMonitorController SetActiveMonitorController(Screen screen);

        /// <summary>Shows the layout in the shared layout selector.</summary>
        void SetCurrentLayout(ILayout layout);

        void UpdateMapForInactiveMonitorControllers();
    }
}
