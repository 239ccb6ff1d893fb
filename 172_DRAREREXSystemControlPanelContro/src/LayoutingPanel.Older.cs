using System;

namespace DRAREREX.System.ControlPanel.Controls.LayoutingPanel
{
    /// <summary>
    /// The handler AddDependedObjectTreePanel subscribes, written from its caller.
    /// </summary>
    public partial class LayoutingPanel
    {
        /// <summary>
        /// Keeps the tree toggle (absent without the right to it) in step with the tree panel shown or hidden by
        /// other means, without running leftTree_CheckedChanged again.
        /// </summary>
        private void objectTreePanel_VisibleChanged(object sender, EventArgs e)
        {
            if (_leftTree == null)
            {
                return;
            }

            _leftTree.CheckedChanged -= leftTree_CheckedChanged;
            _leftTree.IsToggleOn = _objectTreePanel.IsVisible;
            _leftTree.CheckedChanged += leftTree_CheckedChanged;
        }
    }
}
