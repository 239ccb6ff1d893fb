/*
 * Shows import progress as one row of controls pinned to the bottom of a widget, and switches that
 * row between an in-progress and a finished arrangement. The controls are injected, added to the
 * widget once, and positioned by a SpringLayout whose constraints RearrangeControls rebuilds from
 * scratch. IsImportFinish decides whether the cancel button or the done button is visible and
 * anchored, and the public events forward subscriptions to button Click events. Callers push text
 * through Info and SetGeneralInformation.
 */
using System;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.CompositeBackgroundButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Export;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Label;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.UI.Layouts;

namespace DRAREREX.Framework.UI.GraphicControls.Export
{
    public class ImportPanel :Widget.Widget,IImportPanel 
    {
        #region fields

        private readonly IGraphicControl _leftIcon;
        private readonly ILabel _exportInfoLabel;
        private readonly ICompositeBackgroundButton _cancelImportButton;
        private readonly ISimpleButton _previousButton;
        private readonly ISimpleButton _nextButton;
        private readonly ISimpleButton _closeMessage;
        private readonly ICompositeBackgroundButton _doneButton;
        private readonly ILabel _messageCountLabel;
        /// <summary>
        /// Starts false, so a new panel is in the in-progress arrangement until a caller sets
        /// IsImportFinish.
        /// </summary>
        private bool _isImportFinish;
        /// <summary>
        /// Kept as a typed field so setConstraints can discard and re-add constraints on the same
        /// instance that Layout holds.
        /// </summary>
        private readonly SpringLayout _layout;
        private readonly ISimpleButton _closeAllMessage;

        #endregion

        /// <summary>
        /// Stores the controls, installs the layout, adds the controls and disables navigation. It
        /// sets no constraints, so controls have no positions until OnSkinApplied, a change of
        /// IsImportFinish, or an explicit RearrangeControls runs.
        /// </summary>
        public ImportPanel(
            string skinId,
            IGraphicControlRenderer renderer,
            IGraphicControlLayerFactory layerFactory,
            IGraphicControl leftIcon,
            ILabel exportInfoLabel,
            ILabel messageCountLabel,
            ICompositeBackgroundButton cancelImportButton,
            ISimpleButton previousButton,
            ISimpleButton nextButton,
            ICompositeBackgroundButton doneButton,
            ISimpleButton closeMeaasage,
            ISimpleButton closeAllMessage)
            : base(skinId, renderer, layerFactory)
        {
            _leftIcon = leftIcon.ArgumentNotNull("leftIcon");
            _exportInfoLabel = exportInfoLabel.ArgumentNotNull("exportInfoLabel");
            _cancelImportButton = cancelImportButton.ArgumentNotNull("cancelButton");
            _previousButton = previousButton.ArgumentNotNull("previousButton");
            _nextButton = nextButton.ArgumentNotNull("nextButton");
            _doneButton = doneButton.ArgumentNotNull("doneButton");
            _closeMessage = closeMeaasage.ArgumentNotNull("closeMeaasage");
            _messageCountLabel = messageCountLabel.ArgumentNotNull("messageCountLabel");
            _closeAllMessage = closeAllMessage.ArgumentNotNull("closeAllMessage");

            _layout = new SpringLayout();
            Layout = _layout;

            addControls();
            // Navigation starts disabled; SetGeneralInformation turns it on once there is more
            // than one message.
            isNavigationEnables(false);
        }

        #region event

        /// <summary>
        /// The events keep no handler list of their own: each accessor forwards to a button's
        /// Click, so a handler can only be detached with the same delegate that was added.
        /// </summary>
        public event EventHandler CancelImportRequest
        {
            add { _cancelImportButton.Click += value; }
            remove { _cancelImportButton.Click -= value; }
        }

        public event EventHandler NextImportInfoRequest
        {
            add { _nextButton.Click += value; }
            remove { _nextButton.Click -= value; }
        }

        public event EventHandler PreviousImportInfoRequest
        {
            add { _previousButton.Click += value; }
            remove { _previousButton.Click -= value; }
        }

        public event EventHandler CloseAllMessages
        {
            add { _closeAllMessage.Click += value; }
            remove { _closeAllMessage.Click -= value; }
        }

        /// <summary>
        /// One handler is attached to both the close and done buttons, so it fires for either
        /// button; the done button is visible only once IsImportFinish is true.
        /// </summary>
        public event EventHandler CloseMessage
        {
            add { _closeMessage.Click += value;
                _doneButton.Click += value; }
            remove { _closeMessage.Click -= value;
                _doneButton.Click -= value;}
        }

        #endregion event

        public string Info
        {
            get { return _exportInfoLabel.Text; }
            set { _exportInfoLabel.Text = value; }
        }

        /// <summary>
        /// Setting the current value again does nothing; only a real change calls
        /// RearrangeControls, so repeated status updates do not rebuild the layout.
        /// </summary>
        public bool IsImportFinish
        {
            get { return _isImportFinish; }
            set
            {
                if (_isImportFinish != value)
                {
                    _isImportFinish = value;
                    RearrangeControls();
                }
            }
        }

        /// <summary>
        /// InvalidateLayout comes last so the next layout pass uses the rebuilt constraints. This
        /// method is public so callers can reapply the layout after changing
        /// AcceptedButtonRightSpace.
        /// </summary>
        public void RearrangeControls()
        {
            setButtonAppereance();
            setConstraints();
            InvalidateLayout();
        }

        /// <summary>
        /// Example: messageCount 5, messageNumber 2 and totalPercent 40 give "2/5 (40%)" and enable
        /// previous and next; a messageCount of 1 or 0 disables both. The values are not
        /// range-checked and are shown exactly as passed.
        /// </summary>
        public void SetGeneralInformation(int messageCount,int messageNumber, int totalPercent)
        {
            isNavigationEnables(messageCount > 1);
            _messageCountLabel.Text = string.Format("{0}/{1} ({2}%)", messageNumber, messageCount, totalPercent);
        }

        public bool IsCloseAllMessageEnable
        {
            get { return _closeAllMessage.IsEnabled; }
            set { _closeAllMessage.IsEnabled = value; }
        }

        /// <summary>
        /// While importing, cancel is visible and close is disabled. Once the import finishes,
        /// cancel hides, close is enabled and done appears.
        /// </summary>
        private void setButtonAppereance()
        {
            _cancelImportButton.IsVisible = !IsImportFinish;

            _closeMessage.IsEnabled = IsImportFinish;
            _doneButton.IsVisible = IsImportFinish;
        }

        public int PanelHeight { get; set; }
        /// <summary>
        /// Read only in setConstraints, as the gap between the close button's right edge and the
        /// panel's right edge. A new value takes effect on the next RearrangeControls.
        /// </summary>
        public int AcceptedButtonRightSpace { get; set; }

        /// <summary>
        /// Rearranges before calling the base handler, which also gives the panel its first set of
        /// constraints.
        /// </summary>
        protected override void OnSkinApplied()
        {
            RearrangeControls();
            base.OnSkinApplied();
        }

        private void isNavigationEnables(bool isEnable)
        {
            _nextButton.IsEnabled = isEnable;
            _previousButton.IsEnabled = isEnable;
        }

        private void setConstraints()
        {
            // Constraints are cleared first because the two states anchor the info label and the
            // cancel or done button differently, so constraints from the earlier state must not
            // linger.
            _layout.DiscardConstraints();

            _exportInfoLabel.Padding = new global::System.Windows.Forms.Padding(0, 0, 0, 1);
            _messageCountLabel.Padding = new global::System.Windows.Forms.Padding(0, 0, 0, 1);

            _layout.SetConstraint(Edge.Left, _leftIcon, 0, Edge.Left, this);
            _layout.SetConstraint(Edge.Bottom, _leftIcon, -1, Edge.Bottom, this);

            _layout.SetConstraint(Edge.Left, _exportInfoLabel, 3, Edge.Right, _leftIcon);
            _layout.SetConstraint(Edge.Bottom, _exportInfoLabel, -1, Edge.Bottom, this);

            // The close button is the pivot of the row: cancel or done sits 8 to its left and the
            // navigation group starts 8 to its right. For example, with AcceptedButtonRightSpace
            // 100 and the panel's right edge at 600, close ends at 500.
            _layout.SetConstraint(Edge.Right, _closeMessage, -AcceptedButtonRightSpace, Edge.Right, this);
            _layout.SetConstraint(Edge.Bottom, _closeMessage, -1, Edge.Bottom, this);

            // Only the button for the current state is constrained. The info label's right edge
            // stops 3 before whichever button is visible, so the label's width follows that
            // button.
            if (IsImportFinish) 
            {
                _layout.SetConstraint(Edge.Right, _doneButton, -8, Edge.Left, _closeMessage);
                _layout.SetConstraint(Edge.Bottom, _doneButton, 2, Edge.Bottom, _closeMessage);

                _layout.SetConstraint(Edge.Right, _exportInfoLabel, -3, Edge.Left, _doneButton);
            }
            else 
            {
                _layout.SetConstraint(Edge.Right, _cancelImportButton, -8, Edge.Left, _closeMessage);
                _layout.SetConstraint(Edge.Bottom, _cancelImportButton, 2, Edge.Bottom, _closeMessage);
                
                _layout.SetConstraint(Edge.Right, _exportInfoLabel, -3, Edge.Left, _cancelImportButton);
            }

            // In the navigation group, the count label sits between previous and next with gaps of
            // 8, next sits 5 left of close-all, and close-all sits 5 from the panel's right edge.
            _layout.SetConstraint(Edge.Left, _messageCountLabel, 8, Edge.Right, _previousButton);
            _layout.SetConstraint(Edge.Right, _messageCountLabel, -8, Edge.Left, _nextButton);
            _layout.SetConstraint(Edge.Bottom, _messageCountLabel, -1, Edge.Bottom, this);

            _layout.SetConstraint(Edge.Left, _previousButton, 8, Edge.Right, _closeMessage);
            _layout.SetConstraint(Edge.Bottom, _previousButton, -1, Edge.Bottom, this);

            _layout.SetConstraint(Edge.Right, _nextButton, -5, Edge.Left, _closeAllMessage);
            _layout.SetConstraint(Edge.Bottom, _nextButton, -1, Edge.Bottom, this);

            _layout.SetConstraint(Edge.Right, _closeAllMessage, -5, Edge.Right, this);
            _layout.SetConstraint(Edge.Bottom, _closeAllMessage, -1, Edge.Bottom, this);
        }

        /// <summary>
        /// Both cancel and done are added here, and setButtonAppereance toggles their visibility
        /// instead of adding or removing them.
        /// </summary>
        private void addControls()
        {
            Controls.Add(_leftIcon);
            Controls.Add(_exportInfoLabel);
            Controls.Add(_previousButton);
            Controls.Add(_nextButton);
            Controls.Add(_doneButton);
            Controls.Add(_closeMessage);

            Controls.Add(_messageCountLabel);
            Controls.Add(_closeAllMessage);
            Controls.Add(_cancelImportButton);
            
        }
    }
}
