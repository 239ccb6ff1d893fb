/*
 * Shows a sliding top panel for a long-running archive action (export or replication) with an
 * icon, an info text, an elapsed-time stop button, close buttons and previous/next navigation over
 * a message counter. The constructor builds every child control from skin ids supplied by
 * overridable getters, then adds them to Controls. Callers drive the panel through properties:
 * setting Elapsed rewrites the stop button text, and setting IsActionFinish, or applying a skin,
 * runs rearrangeControls. That method sets button states, asks the subclass for fresh layout
 * constraints through SetConstraints, and invalidates layout. The public events forward straight
 * to the child buttons' Click events.
 */
namespace DRAREREX.Framework.UI.GraphicControls.Export
{
    using global::System;
    using LocalizableResources;

    using Contracts.Factories;
    using TabbedToolbar;
    using Contracts.GraphicControls;
    using Contracts.GraphicControls.Button;
    using Contracts.GraphicControls.Button.CompositeBackgroundButton;
    using Contracts.GraphicControls.Export;
    using Contracts.GraphicControls.Label;

    public abstract class ArchiveActionProgressPanel : BaseSlidingTopPanel, IArchiveActionProgressPanel
    {
        public const string LEFT_ICON_SKIN_ID = "{fefca360-c961-436a-af50-08fc56941f66}";
        public const string EXPORT_INFO_LABEL_SKIN_ID = "{51c6c1a2-0754-40d3-a305-7c7c2be5cd14}";
        public const string MESSAGE_COUNT_LABEL_SKIN_ID = "{4c5c0a6f-06bf-4d88-8b51-790d7ce46912}";
        public const string CLOSE_BUTTON_SKIN_ID = "{55b402c7-fb53-448b-858c-d66719561c46}";
        public const string OPEN_FOLDER_BUTTON_SKIN_ID = "{b58883bb-c2d1-47eb-a463-0e0aa4c4fe44}";
        public const string PREVIOUS_MESSAGE_BUTTON_SKIN_ID = "{d121218b-3d40-47b7-a75f-a4056a569aea}";
        public const string NEXT_MESSAGE_BUTTON_SKIN_ID = "{a5d49172-66de-431f-81db-3ccbd34ca4fd}";
        public const string CLOSE_ALL_FINISHED_MESSAGE_BUTTON_SKIN_ID = "{26695b63-5ade-4316-a0c3-194ed6e25014}";

        /// <summary>
        /// Child controls are created once in the constructor and shared with subclasses, which
        /// position them in SetConstraints and set their tooltips.
        /// </summary>
        protected readonly IGraphicControl _leftIcon;
        protected readonly ILabel _actionInfoLabel;
        protected readonly ICompositeBackgroundButton _stopActionButton;
        protected readonly ISimpleButton _previousButton;
        protected readonly ISimpleButton _nextButton;
        protected readonly ISimpleButton _closeMessage;
        protected readonly ILabel _messageCountLabel;
        protected readonly ISimpleButton _closeAllMessage;

        /// <summary>
        /// Backing fields for Elapsed and IsActionFinish; their setters skip work when the value
        /// does not change.
        /// </summary>
        protected TimeSpan _elapsed;
        protected bool _isActionFinish;
        

        /// <summary>
        /// Handlers are attached directly to the button's Click, so the panel keeps no handler list
        /// of its own.
        /// </summary>
        public event EventHandler StopActionRequest
        {
            add { _stopActionButton.Click += value; }
            remove { _stopActionButton.Click -= value; }
        }

        public event EventHandler NextActionInfoRequest
        {
            add { _nextButton.Click += value; }
            remove { _nextButton.Click -= value; }
        }

        public event EventHandler PreviousActionInfoRequest
        {
            add { _previousButton.Click += value; }
            remove { _previousButton.Click -= value; }
        }

        

        public event EventHandler CloseAllMessages
        {
            add { _closeAllMessage.Click += value; }
            remove { _closeAllMessage.Click -= value; }
        }

        public event EventHandler CloseMessage
        {
            add { _closeMessage.Click += value; }
            remove { _closeMessage.Click -= value; }
        }

        /// <summary>
        /// Read by subclasses when building constraints; changing it has no effect until the next
        /// rearrange, which happens on a finish-state change or a skin apply.
        /// </summary>
        public int AcceptedButtonRightSpace { get; set; }

        public string Info 
        {
            get  { return _actionInfoLabel.Text; }
            set  { _actionInfoLabel.Text = value; }          
        }


        public bool IsActionFinish
        {
            get { return _isActionFinish; }
            set
            {
                // Assigning the current value does nothing, so layout is rebuilt only on a real
                // change between running and finished.
                if (_isActionFinish == value) return;
                _isActionFinish = value;

                rearrangeControls();
            }
        }

        

        public TimeSpan Elapsed
        {
            get { return _elapsed; }
            set
            {
                // Because _elapsed starts at zero, assigning TimeSpan.Zero first leaves the
                // constructor's initial button text in place.
                if (_elapsed == value) return;

                _elapsed = value;
                UpdateElapsedRemainingTime();
            }
        }

        public bool IsCloseAllMessageEnable
        {
            get { return _closeAllMessage.IsEnabled; }
            set { _closeAllMessage.IsEnabled = value; }
        }

        /// <summary>
        /// Navigation is enabled only for more than one message; for example (3, 2, 40) enables
        /// both arrows and shows "2/3 (40%)", while a count of 1 or 0 disables them.
        /// </summary>
        public void SetGeneralInformation(int messageCount, int messageNumber, int totalPercent)
        {
            isNavigationEnables(messageCount > 1);
            _messageCountLabel.Text = $"{messageNumber}/{messageCount} ({totalPercent}%)";
        }

        /// <summary>
        /// The Get...SkinId calls are virtual and run inside the base constructor, before any
        /// subclass constructor body, so overrides must not depend on subclass fields.
        /// </summary>
        public ArchiveActionProgressPanel(string skinId, IGraphicControlsFactory factory) : base(skinId, factory.CreateGraphicControlRenderer(), factory.LayerFactory)
        {
            _leftIcon = factory.CreateImageBox(GetLeftIconSkinId());
            _actionInfoLabel = factory.CreateLabel(GetActionInfoLabelSkinId());
            _stopActionButton = factory.CreateCompositeBackgroundButton(GetStopActionButtonSkinId());
            _previousButton = factory.CreateSimpleButton(GetPreviousMessageButtonSkinId());
            _nextButton = factory.CreateSimpleButton(GetNextMessageButtonSkinId());            
            _closeMessage = factory.CreateSimpleButton(GetCloseMessageButtonSkinId());            
            _messageCountLabel = factory.CreateLabel(GetMessageCountLabelSkinId());
            _closeAllMessage = factory.CreateSimpleButton(GetCloseAllMessageButtonSkinId());

            _stopActionButton.Text = $"00:00:00 {StringResources.ExportPanel_StopExportButton}...";
            
            addCommonControls();
            // Navigation starts disabled until SetGeneralInformation reports more than one
            // message.
            isNavigationEnables(false);   
        }

        /// <summary>
        /// While running, the stop button is visible and closing the current message is disabled;
        /// once finished, the stop button is hidden and close is enabled.
        /// </summary>
        protected virtual void SetButtonAppearance()
        {
            _closeMessage.IsEnabled = IsActionFinish;
            _stopActionButton.IsVisible = !IsActionFinish;
        } 
         
        protected abstract void SetConstraints();

        protected override void OnSkinApplied()
        {
            rearrangeControls();
            base.OnSkinApplied();
        }

        /// <summary>
        /// Button states are set before the constraints are rebuilt, and the layout is invalidated
        /// last so the next layout pass uses the new constraints.
        /// </summary>
        private void rearrangeControls()
        {
            SetButtonAppearance();

            SetConstraints();
            InvalidateLayout();
        }
       
        private void isNavigationEnables(bool isEnable)
        {
            _nextButton.IsEnabled = isEnable;
            _previousButton.IsEnabled = isEnable;
        }

        private void addCommonControls()
        {
            Controls.Add(_leftIcon);
            Controls.Add(_actionInfoLabel);
            Controls.Add(_stopActionButton);
            Controls.Add(_previousButton);
            Controls.Add(_nextButton);
            Controls.Add(_closeMessage);
            Controls.Add(_messageCountLabel);
            Controls.Add(_closeAllMessage);
        }

        protected virtual void UpdateElapsedRemainingTime()
        {
            // The hh specifier prints only the hours component, so a span of 25 hours displays as
            // 01:00:00; unlike the constructor's initial text, this text has no trailing ellipsis.
            _stopActionButton.Text = $"{Elapsed:hh\\:mm\\:ss} {StringResources.ExportPanel_StopExportButton}";
        }

        protected virtual string GetLeftIconSkinId() => LEFT_ICON_SKIN_ID;

        protected virtual string GetActionInfoLabelSkinId() => EXPORT_INFO_LABEL_SKIN_ID;

        protected virtual string GetStopActionButtonSkinId() => OPEN_FOLDER_BUTTON_SKIN_ID;

        protected virtual string GetPreviousMessageButtonSkinId() => PREVIOUS_MESSAGE_BUTTON_SKIN_ID;

        protected virtual string GetNextMessageButtonSkinId() => NEXT_MESSAGE_BUTTON_SKIN_ID;

        protected virtual string GetCloseMessageButtonSkinId() => CLOSE_BUTTON_SKIN_ID;

        protected virtual string GetMessageCountLabelSkinId() => MESSAGE_COUNT_LABEL_SKIN_ID;

        protected virtual string GetCloseAllMessageButtonSkinId() => CLOSE_ALL_FINISHED_MESSAGE_BUTTON_SKIN_ID;
    }
}
