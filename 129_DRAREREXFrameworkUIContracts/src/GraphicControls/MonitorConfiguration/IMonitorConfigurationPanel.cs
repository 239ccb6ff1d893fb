/*
 * Panel that shows a monitor configuration from a list and an aspect ratio, and raises click and
 * close requests that carry the Monitor involved.
 */
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.MonitorConfiguration
{
    public interface IMonitorConfigurationPanel : IGraphicControl
    {
        event DRAREREX.Framework.Utility.DataEventHandler<Monitor> MonitorClicked;
        event DRAREREX.Framework.Utility.DataEventHandler<Monitor> MonitorCloseRequested;

        void SetMonitorConfiguration(IList<Monitor> configuration, float aspectRation);
    }
}
