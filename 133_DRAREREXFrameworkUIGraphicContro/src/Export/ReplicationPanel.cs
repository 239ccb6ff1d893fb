/*
 * Lays out the replication variant of the progress panel in a single row. The constructor assigns
 * localized tooltips to the buttons. On every rearrange, SetConstraints discards all existing
 * spring constraints and rebuilds them. The shape of the row depends on IsActionFinish.
 */
namespace DRAREREX.Framework.UI.GraphicControls.Export
{
    using Contracts.Factories;
    using Contracts.GraphicControls.Export;
    using Contracts.LayoutManager;

    using LocalizableResources;
    using global::System.Windows.Forms;

    public class ReplicationPanel : ArchiveActionProgressPanel, IReplicationPanel
    {
        /// <summary>
        /// The base constructor has already created the child controls, so their tooltip info can
        /// be set here.
        /// </summary>
        public ReplicationPanel(string skinId, IGraphicControlsFactory factory) : base(skinId, factory)
        {
            _stopActionButton.ToolTipInfo.Title = StringResources.ReplicationPanel_StopReplicationButton_ToolTip;
            _closeMessage.ToolTipInfo.Title = StringResources.ReplicationPanel_CloseMessageButton_ToolTip;            
            _nextButton.ToolTipInfo.Title = StringResources.ReplicationPanel_NextMessageButton_ToolTip;            
            _previousButton.ToolTipInfo.Title = StringResources.ReplicationPanel_PreviuosMessageButton_ToolTip;                        
            _closeAllMessage.ToolTipInfo.Title = StringResources.ReplicationPanel_CloseAllMessagesButton_ToolTip;            
        }

        protected override void SetConstraints()
        {
            // Constraints are rebuilt from scratch on each call, so nothing from the previous
            // running or finished state remains.
            SpringLayout.DiscardConstraints();
      
            // Each label gets one unit of bottom padding; the other controls use the skin's
            // padding unchanged.
            _actionInfoLabel.Padding = new Padding(0, 0, 0, 1);
            _messageCountLabel.Padding = new Padding(0, 0, 0, 1);

            // Each SetConstraint call ties one edge of a control, at an offset, to an edge of the
            // panel or of a sibling control. Most controls are pinned to the panel top at -1.
            SpringLayout.SetConstraint(Edge.Left, _leftIcon, 0, Edge.Left, this);
            SpringLayout.SetConstraint(Edge.Top, _leftIcon, -1, Edge.Top, this);

            SpringLayout.SetConstraint(Edge.Left, _actionInfoLabel, 3, Edge.Right, _leftIcon);
            SpringLayout.SetConstraint(Edge.Top, _actionInfoLabel, -1, Edge.Top, this);

            // The close button sits AcceptedButtonRightSpace in from the right edge. With a value
            // of 200, its right edge is at panel width minus 200, which leaves that strip for the
            // navigation group.
            SpringLayout.SetConstraint(Edge.Right, _closeMessage, -AcceptedButtonRightSpace, Edge.Right, this);
            SpringLayout.SetConstraint(Edge.Top, _closeMessage, -1, Edge.Top, this);

            // When finished, the info label stretches up to the close button. While running, the
            // stop button sits 8 left of the close button and 2 below its top, and the label ends
            // 3 before the stop button.
            if (IsActionFinish)
            {
                SpringLayout.SetConstraint(Edge.Right, _actionInfoLabel, -3, Edge.Left, _closeMessage);
            }
            else
            {
                SpringLayout.SetConstraint(Edge.Right, _stopActionButton, -8, Edge.Left, _closeMessage);
                SpringLayout.SetConstraint(Edge.Top, _stopActionButton, 2, Edge.Top, _closeMessage);
                SpringLayout.SetConstraint(Edge.Right, _actionInfoLabel, -3, Edge.Left, _stopActionButton);
            }

            // The counter label fills the gap between the previous and next buttons, with 8 on
            // each side.
            SpringLayout.SetConstraint(Edge.Left, _messageCountLabel, 8, Edge.Right, _previousButton);
            SpringLayout.SetConstraint(Edge.Right, _messageCountLabel, -8, Edge.Left, _nextButton);
            SpringLayout.SetConstraint(Edge.Top, _messageCountLabel, -1, Edge.Top, this);
                        
            // The navigation group starts 8 to the right of the close button and ends with the
            // close-all button 5 in from the panel's right edge; the next button sits 5 left of
            // close-all.
            SpringLayout.SetConstraint(Edge.Left, _previousButton, 8, Edge.Right, _closeMessage);
            SpringLayout.SetConstraint(Edge.Top, _previousButton, -1, Edge.Top, this);

            SpringLayout.SetConstraint(Edge.Right, _nextButton, -5, Edge.Left, _closeAllMessage);
            SpringLayout.SetConstraint(Edge.Top, _nextButton, -1, Edge.Top, this);
                        
            SpringLayout.SetConstraint(Edge.Right, _closeAllMessage, -5, Edge.Right, this);
            SpringLayout.SetConstraint(Edge.Top, _closeAllMessage, -1, Edge.Top, this);
        }
    }
}
