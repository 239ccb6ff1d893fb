/*
 * Replaces the tooltip of a video monitor view with map scene tooltips and puts the view's own
 * tooltip back afterwards. The view's title and text are copied once, on the first SetToolTip or
 * ResetToolTip call, and every later reset writes that copy back.
 */
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.System.Map.Contracts;
using DRAREREX.System.Video.Contracts.Controls.Monitor;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
    public class MapSceneToolTipManager : IMapSceneToolTipManager
    {
        private readonly IVideoMonitorView _videoMonitorView;

        private ToolTipInfo _videoMonitorViewToolTip;

        public MapSceneToolTipManager(IVideoMonitorView videoMonitorView)
        {
            _videoMonitorView = Guard.ArgumentNotNull(videoMonitorView, "videoMonitorView");
        }

        public void SetToolTip(ToolTipInfo toolTipInfo)
        {
            if (_videoMonitorViewToolTip == null)
            {
                saveVideoMonitorViewToolTip();
            }
            // A null tooltip, or one with an empty title, counts as none and restores the saved
            // tooltip.
            if (toolTipInfo != null && !string.IsNullOrEmpty(toolTipInfo.Title))
            {
                setToolTip(toolTipInfo);
                return;
            }
            ResetToolTip();
        }

        public void ResetToolTip()
        {
            if (_videoMonitorViewToolTip == null)
            {
                saveVideoMonitorViewToolTip();
            }
            setToolTip(_videoMonitorViewToolTip);
        }

        private void saveVideoMonitorViewToolTip()
        {
            // The strings are copied into a new object because setToolTip later overwrites the
            // view's own ToolTipInfo in place.
            _videoMonitorViewToolTip = new ToolTipInfo
            {
                Title = _videoMonitorView.ToolTipInfo.Title,
                Text = _videoMonitorView.ToolTipInfo.Text,
            };
        }

        private void setToolTip(ToolTipInfo toolTipInfo)
        {
            _videoMonitorView.ToolTipInfo.Title = toolTipInfo.Title;
            _videoMonitorView.ToolTipInfo.Text  = toolTipInfo.Text;
        }
    }
}
