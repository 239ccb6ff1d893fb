namespace DRAREREX.Framework.UI.GraphicControls.NotificationPanel
{
    using global::System;
    using global::System.Drawing;

    using DRAREREX.Framework.BaseUtils;
    using DRAREREX.Framework.UI.Contracts.Factories;
    using DRAREREX.Framework.UI.Contracts.GraphicControls;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.ImageBox;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.Label;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.NotificationPanel;
    using DRAREREX.Framework.UI.Contracts.LayoutManager;
    using DRAREREX.Framework.UI.GraphicControls.Button;
    using DRAREREX.Framework.UI.GraphicControls.ImageBox;
    using DRAREREX.Framework.UI.GraphicControls.Label;
    using DRAREREX.Framework.UI.GraphicControls.TabbedToolbar;
    using DRAREREX.Framework.UI.LocalizableResources;
    using DRAREREX.Framework.UI.Utility;
    using DRAREREX.BusinessLayer.Utility;
    using Norvivio.Bl.Security;

    /// <summary>
    /// Shows notification message in the horizontal panel.
    /// The panel consists of a text and handle buttons for buttons
    /// a sent text (next/preview/accepte, etc.). Panel can show
    /// current count of messages and total.
    /// </summary>
    public class NotificationPanel : BaseSlidingTopPanel, INotificationPanel
    {
        /// <summary>
        /// Skin id for Next message button
        /// </summary>
        public const string NEXT_MESSAGE_BUTTON_SKIN_ID = "{BB720086-70AC-4447-BA73-E391F87DC827}";

        /// <summary>
        /// Skin  id for Previous message button
        /// </summary>
        public const string PREVIOUS_MESSAGE_BUTTON_SKIN_ID = "{18906AED-C979-4A6F-BA3F-75789A5E750C}";

        /// <summary>
        /// Skind id for Accepted message button
        /// </summary>
        public const string ACCEPTED_BUTTON_SKIN_ID = "{DB5A2272-02C1-4369-ABF2-895EE30E9BEA}";

        /// <summary>
        /// Skind id for Message label
        /// </summary>
        public const string MESSAGE_LABEL_SKIN_ID = "{2C954B0F-2D20-4483-A38C-13BCC9E4B1BD}";

        /// <summary>
        /// Skin if for Message count label
        /// </summary>
        public const string MESSAGE_COUNT_LABEL_SKIN_ID = "{0F7D9F8E-515C-4a89-8241-229210541867}";

        /// <summary>
        /// Skin id
        /// </summary>
        public const string CLOSE_ALL_BUTTON_SKIN_ID = "{5D23E213-4269-4772-ACF9-F4B7E93288B1}";

        /// <summary>
        /// Skin id
        /// </summary>
        public const string GO_JOURNAL_BUTTON_SKIN_ID = "{71A5C385-D749-4C1F-81A1-30407FE4D304}";

        /// <summary>
        /// Skin id
        /// </summary>
        public const string WARNING_IMAGE_BOX_SKIN_ID = "{84E85384-D3FD-40fb-AC40-A3DE2C071081}";

        /// <summary>
        /// Name for the accept button
        /// </summary>
        private const string ACCEPTED_BUTTON_NAME = "_acceptedButton";
       
        /// <summary>
        /// Accepted button
        /// </summary>
        private ISimpleButton _acceptedButton;

        /// <summary>
        /// PreviousButton button
        /// </summary>
        private ISimpleButton _previousButton;

        /// <summary>
        /// Next button
        /// </summary>
        private ISimpleButton _nextButton;

        /// <summary>
        /// Message label
        /// </summary>
        private ILabel _messageLabel;

        private IImageBox _warningIcon;

        private ILabel _messageCountLabel;

        private ISimpleButton _closeAllMessageButton;

        private ISimpleButton _goJournalButton;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="skinId">The skind id from SkinManager</param>
        /// <param name="controlsFactory">The controls factory</param>
        /// <param name="renderer">The renderer is used to fill new layer.</param>
        public NotificationPanel(
            string skinId,
            IGraphicControlsFactory controlsFactory,
            IGraphicControlRenderer renderer)
            : base(skinId, renderer, controlsFactory.LayerFactory)
        {
            // Comes after the base call, which has already dereferenced the factory.
            Guard.ArgumentNotNull(controlsFactory, "controlsFactory");
            initialize(controlsFactory);
        }

        /// <summary>
        /// CloseAllMessageRequest event
        /// </summary>
        public event EventHandler CloseAllMessageRequested
        {
            // Subscribers attach directly to the button's Click, so the sender they receive is the
            // button, not the panel.
            add { _closeAllMessageButton.Click += value; }
            remove { _closeAllMessageButton.Click -= value; }
        }
        
        /// <summary>
        /// Raises when the go to journal button requested.
        /// </summary>
        public event EventHandler GoJournalRequested
        {
            add { _goJournalButton.Click += value; }
            remove { _goJournalButton.Click -= value; }
        }

        /// <summary>
        /// Raises when the message was accepted.
        /// </summary>
        public event EventHandler MessageAccepted
        {
            add { _acceptedButton.Click += value; }
            remove { _acceptedButton.Click -= value; }
        }

        /// <summary>
        /// Raises when the next message was requested.
        /// </summary>
        public event EventHandler NextMessageRequest
        {
            add { _nextButton.Click += value; }
            remove { _nextButton.Click -= value; }
        }

        /// <summary>
        /// Raises when the previous message was requested.
        /// </summary>
        public event EventHandler PreviousMessageRequest
        {
            add { _previousButton.Click += value; }
            remove { _previousButton.Click -= value; }
        }

        /// <summary>
        /// Space to reserve on the right side for the Accepted button (e.g.: dialog box's "X" button)
        /// </summary>
        public int AcceptedButtonRightSpace
        {
            get;
            set;
        }

        /// <summary>
        /// Sets the message count, calculates formated string, and sets visible message text;
        /// </summary>
        /// <param name="messageCount">The message count.</param>
        /// <param name="messageNumber">The message number.</param>
        public void SetMessageCount(int messageCount, int messageNumber)
        {
            // A zero or negative count clears the label; the number is shown as given, with no
            // range check against the count.
            _messageCountLabel.Text = messageCount <= 0 ? string.Empty : string.Format("{0}/{1}", messageNumber, messageCount);
        }

        /// <summary>
        /// Gets and sets message
        /// </summary>
        public string Message
        {
            get
            {
                // Reads VisibleText rather than Text, so the getter may not return exactly what
                // was assigned.
                return _messageLabel.VisibleText;
            }
            set
            {
                _messageLabel.Text = value;
            }
        }

        protected override void OnSkinApplied()
        {
            setControlConstraints();

            base.OnSkinApplied();
        }

        private void initialize(IGraphicControlsFactory controlsFactory)
        {
            // Accepted button
            _acceptedButton = controlsFactory.CreateSimpleButton(ACCEPTED_BUTTON_SKIN_ID);
            // Named so that this button can be found by name.
            _acceptedButton.Name = ACCEPTED_BUTTON_NAME;
            _acceptedButton.ToolTipInfo.Title = StringResources.NotificationPanel_AcceptedButton_ToolTip;
            Controls.Add(_acceptedButton);

            // Next button
            _nextButton = controlsFactory.CreateSimpleButton(NEXT_MESSAGE_BUTTON_SKIN_ID);
            _nextButton.ToolTipInfo.Title = StringResources.NotificationPanel_NextMessageButton_ToolTip;
            Controls.Add(_nextButton);

            // Previous button
            _previousButton = controlsFactory.CreateSimpleButton(PREVIOUS_MESSAGE_BUTTON_SKIN_ID);
            _previousButton.ToolTipInfo.Title = StringResources.NotificationPanel_PreviuosMessageButton_ToolTip;
            Controls.Add(_previousButton);

            // Message label
            _messageLabel = controlsFactory.CreateLabel(MESSAGE_LABEL_SKIN_ID);
            Controls.Add(_messageLabel);

            // Icon
            _warningIcon = controlsFactory.CreateImageBox(WARNING_IMAGE_BOX_SKIN_ID);
            Controls.Add(_warningIcon);

            // Message count label
            _messageCountLabel = controlsFactory.CreateLabel(MESSAGE_COUNT_LABEL_SKIN_ID);
            // Gives the count label a starting width of 20 before any layout constraints are
            // applied.
            _messageCountLabel.Size = new Size(20, 0);
            Controls.Add(_messageCountLabel);

            _goJournalButton = controlsFactory.CreateSimpleButton(GO_JOURNAL_BUTTON_SKIN_ID);
            _goJournalButton.ToolTipInfo.Title = StringResources.NotificationPanel_GoJournalButton_ToolTip;
            // Journal access is checked once at construction; later permission changes do not show
            // or hide the button.
            _goJournalButton.IsVisible = SecurityPermissionChecker.CheckFeatureAccessForAnyDomain(EFeatureAccess.JournalView);
            Controls.Add(_goJournalButton);

            // Close all visual message
            _closeAllMessageButton = controlsFactory.CreateSimpleButton(CLOSE_ALL_BUTTON_SKIN_ID);
            _closeAllMessageButton.ToolTipInfo.Title = StringResources.NotificationPanel_CloseAllMessageButton_ToolTip;
            Controls.Add(_closeAllMessageButton);
        }

        private void setControlConstraints()
        {
            // Constraints are rebuilt from scratch on each skin application so that padding and
            // AcceptedButtonRightSpace from the new skin take effect without stale entries.
            SpringLayout.DiscardConstraints();

            SpringLayout.SetConstraint(Edge.Left, _warningIcon, 0, Edge.Left, this);
            SpringLayout.SetConstraint(Edge.Bottom, _warningIcon, -1, Edge.Bottom, this);
            
            // The message label stretches between the warning icon and the accept button, so its
            // width follows the panel width.
            SpringLayout.SetConstraint(Edge.Left, _messageLabel, Padding.Right, Edge.Right, _warningIcon);
            SpringLayout.SetConstraint(Edge.Right, _messageLabel, -Padding.Right, Edge.Left, _acceptedButton);
            SpringLayout.SetConstraint(Edge.Bottom, _messageLabel, -1, Edge.Bottom, this);
            
            // The count label sits between the previous and next buttons; its width comes from
            // those constraints, not from the size set at creation.
            SpringLayout.SetConstraint(Edge.Left, _messageCountLabel, Padding.Right, Edge.Right, _previousButton);
            SpringLayout.SetConstraint(Edge.Right, _messageCountLabel, -Padding.Right, Edge.Left, _nextButton);
            SpringLayout.SetConstraint(Edge.Bottom, _messageCountLabel, -1, Edge.Bottom, this);
            
            SpringLayout.SetConstraint(Edge.Left, _previousButton, 8, Edge.Right, _acceptedButton);
            
            SpringLayout.SetConstraint(Edge.Bottom, _previousButton, -1, Edge.Bottom, this);
            
            // The next button attaches to the journal button only while it is visible, otherwise
            // to the close-all button, so no gap is left for a hidden control. Visibility is read
            // when the skin is applied, so changing it afterwards does not re-anchor the button
            // until constraints are rebuilt.
            SpringLayout.SetConstraint(Edge.Right, _nextButton, -8, Edge.Left, _goJournalButton.IsVisible ? (IGraphicControl)_goJournalButton : _closeAllMessageButton);
            SpringLayout.SetConstraint(Edge.Bottom, _nextButton, -1, Edge.Bottom, this);
            
            // The accept button is anchored to the top-right corner, offset by the reserved right
            // space, while the other controls sit on the bottom edge.
            SpringLayout.SetConstraint(Edge.Right, _acceptedButton, -AcceptedButtonRightSpace, Edge.Right, this);
            SpringLayout.SetConstraint(Edge.Top, _acceptedButton, -Padding.Top, Edge.Top, this);
            
            SpringLayout.SetConstraint(Edge.Right, _goJournalButton, -5, Edge.Left, _closeAllMessageButton);
            SpringLayout.SetConstraint(Edge.Bottom, _goJournalButton, -1, Edge.Bottom, this);

            SpringLayout.SetConstraint(Edge.Right, _closeAllMessageButton, -5, Edge.Right,  this);
            SpringLayout.SetConstraint(Edge.Bottom, _closeAllMessageButton, -1, Edge.Bottom,  this);
        }
    }
}
