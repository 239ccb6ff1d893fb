/*
 * Contract for a controller that reports a chosen alert, and a boolean attention flag, through its
 * two events.
 */
using System.Collections.Generic;
using BusinessLayerContract = DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Controls.AlertSelector;
using DRAREREX.System.Video.Contracts.Model;

namespace DRAREREX.System.Video.Contracts.Controllers.AlertSelector
{
    public interface IAlertSelectorController
    {
        event DataEventHandler<IAlertInfo> AlertSelected;
        event DataEventHandler<bool> NeedAttention;

        /// <summary>
        /// Start receives the camera adapters and the monitor model the controller works on; Stop
        /// is its counterpart.
        /// </summary>
        void Start(IEnumerable<BusinessLayerContract.LogicalObjects.ICameraAdapter> cameraAdapters, IVideoMonitorModel model);
        void Stop();
    }
}
