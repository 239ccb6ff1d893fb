using DRAREREX.System.Video.Contracts.Model;
using Norvivio.Bl.Events;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Thumbnail;
using DRAREREX.System.Video.Contracts.Controls.AlertSelector;
using DRAREREX.Framework.Utility;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;

namespace DRAREREX.System.Video.Contracts.Controls.AlertPanel
{
    /// <summary>
    /// Collects alerts from the model between Start and Stop and reports the one the user selects.
    /// </summary>
    public interface IAlertPanelController
    {
        event DataEventHandler<IAlertInfo> AlertSelected;

        /// <summary>
        /// Switches the alerts between zoomed and normal display.
        /// </summary>
        void ZoomAlerts(bool isAlertZoomed);

        /// <summary>
        /// Starts collecting alerts to show on panel.
        /// </summary>
        /// <param name="model">The model.</param>
        void Start(IVideoMonitorModelProxy model);

        /// <summary>
        /// Stops collecting alerts from model.
        /// </summary>
        void Stop();
    }
}
