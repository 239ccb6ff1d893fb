/*
 * Returns true only while the monitor view is searching and a camera is being unchecked that is
 * the camera of the currently selected channel; every other case gives false.
 */
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.System.Video.Contracts.Controls.Monitor;

namespace DRAREREX.Framework.UI.GraphicControls.ObjectTree
{
    ///<summary>
    /// Provides strategy for BaseObjectTree items check.
    ///</summary>
    public class TreeSidePanelItemCheckStrategy : IItemCheckStrategy
    {
        private readonly IVideoMonitorView _monitorView;

        public TreeSidePanelItemCheckStrategy(IVideoMonitorView monitorView)
        {
            _monitorView = monitorView;
        }

        public bool ProcessCameraCheckedChanging(ICameraAdapter camera, bool isChecked)
        {
            bool isSearchingOnSelectedChannel = _monitorView.MonitoringMode.IsSearching && !isChecked;
            if (isSearchingOnSelectedChannel)
            {
                var selectedChannel = _monitorView.ChannelCollection.SelectedChannel;
                // With no selected channel the left side is null, so any non-null camera gives
                // false.
                return (selectedChannel?.Camera == camera);
            }
            return false;
        }
    }
}
