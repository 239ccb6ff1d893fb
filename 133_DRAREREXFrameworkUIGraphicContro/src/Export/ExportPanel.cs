/*
 * Extends the archive-action progress panel with a cancel-export button and an open-folder button,
 * and shows only one of the two depending on whether the action has finished. The layout override
 * anchors these buttons, the inherited stop button and the message-navigation controls with spring
 * constraints. Which controls sit to the left of the close-message button also depends on
 * IsActionFinish. Setting Remaining or IsProtectInProgress rewrites the stop button's caption and
 * enabled state straight away.
 */
using System;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.CompositeBackgroundButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Export;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.UI.GraphicControls.Export
{
    public class ExportPanel : ArchiveActionProgressPanel, IExportPanel
    {
        #region Constants

        /// <summary>
        /// Skin id passed to the factory to create the cancel-export button.
        /// </summary>
        public const string CANCEL_EXPORT_BUTTON_SKIN_ID = "{53e796fc-fcc6-4e19-8652-8115de881225}";

        #endregion

        #region Fields

        private readonly ICompositeBackgroundButton _cancelExportButton;
        private readonly ICompositeBackgroundButton _openFolderButton;

        private bool _isProtectInProgress;

        private TimeSpan _remaining;

        #endregion

        #region EventHandlers

        /// <summary>
        /// Subscribers go straight onto the cancel button's Click, so the panel keeps no handler
        /// list of its own.
        /// </summary>
        public event EventHandler CancelExportRequest
        {
            add { _cancelExportButton.Click += value; }
            remove { _cancelExportButton.Click -= value; }
        }

        public event EventHandler OpenFolderRequest
        {
            add { _openFolderButton.Click += value; }
            remove { _openFolderButton.Click -= value; }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Each assignment refreshes the stop button caption, but the value only appears there
        /// while IsProtectInProgress is true.
        /// </summary>
        public TimeSpan Remaining
        {
            get => _remaining;
            set
            {
                _remaining = value;

                UpdateElapsedRemainingTime();
            }
        }

        /// <summary>
        /// When true, the stop button is disabled and counts down Remaining instead of showing
        /// Elapsed.
        /// </summary>
        public bool IsProtectInProgress
        {
            get => _isProtectInProgress;
            set
            {
                _isProtectInProgress = value;

                UpdateElapsedRemainingTime();
            }
        }

        public bool IsVideoFragment
        {
            // Write-only. Stop and cancel are visible only for true while the action is
            // unfinished: (true, unfinished) shows both, and (true, finished) or false hides both.
            // SetButtonAppearance later sets cancel visibility from IsActionFinish alone.
            set => _stopActionButton.IsVisible = _cancelExportButton.IsVisible = value && !IsActionFinish;
        }

        #endregion

        #region Ctors

        /// <summary>
        /// The base constructor runs first, so the inherited stop, close and navigation controls
        /// already exist when their tooltips are set here.
        /// </summary>
        public ExportPanel(string skinId, IGraphicControlsFactory factory)
            : base(skinId, factory)
        {
            _cancelExportButton = factory.CreateCompositeBackgroundButton(CANCEL_EXPORT_BUTTON_SKIN_ID);
            _cancelExportButton.Text = StringResources.ExportPanel_CancelExportButton;
            _cancelExportButton.ToolTipInfo.Title = StringResources.ExportPanel_CancelExportButton_ToolTip;

            _openFolderButton = factory.CreateCompositeBackgroundButton(OPEN_FOLDER_BUTTON_SKIN_ID);
            _openFolderButton.Text = StringResources.ExportPanel_OpenFolderButton;
            _openFolderButton.ToolTipInfo.Title = StringResources.ExportPanel_OpenFolderButton_ToolTip;

            _stopActionButton.ToolTipInfo.Title = StringResources.ExportPanel_StopExportButton_ToolTip;

            _closeMessage.ToolTipInfo.Title = StringResources.ExportPanel_CloseMessageButton_ToolTip;
            _nextButton.ToolTipInfo.Title = StringResources.ExportPanel_NextMessageButton_ToolTip;
            _previousButton.ToolTipInfo.Title = StringResources.ExportPanel_PreviuosMessageButton_ToolTip;
            _closeAllMessage.ToolTipInfo.Title = StringResources.ExportPanel_CloseAllMessagesButton_ToolTip;
            
            // The new buttons must be children of the panel for the spring layout to position
            // them.
            Controls.Add(_cancelExportButton);
            Controls.Add(_openFolderButton);
        }

        #endregion

        #region Methods

        /// <summary>
        /// After the base appearance is applied, exactly one of open-folder and cancel is visible:
        /// open-folder once the action finishes, cancel before that.
        /// </summary>
        protected override void SetButtonAppearance()
        {
            base.SetButtonAppearance();

            _openFolderButton.IsVisible = IsActionFinish;
            _cancelExportButton.IsVisible = !IsActionFinish;
        }

        protected override void SetConstraints()
        {
            // for update layout in property
            SpringLayout.DiscardConstraints();

            // the custom font is rendered at the bottom of default one
            _actionInfoLabel.Padding = new Padding(0, 0, 0, 1);

            SpringLayout.DiscardConstraints();

            _actionInfoLabel.Padding = new Padding(0, 0, 0, 1);
            _messageCountLabel.Padding = new Padding(0, 0, 0, 1);

            // Bottom offsets of -1 lift icons and labels one pixel above the panel's bottom edge.
            SpringLayout.SetConstraint(Edge.Left, _leftIcon, 0, Edge.Left, this);
            SpringLayout.SetConstraint(Edge.Bottom, _leftIcon, -1, Edge.Bottom, this);

            SpringLayout.SetConstraint(Edge.Left, _actionInfoLabel, 3, Edge.Right, _leftIcon);
            SpringLayout.SetConstraint(Edge.Bottom, _actionInfoLabel, -1, Edge.Bottom, this);

            SpringLayout.SetConstraint(Edge.Left, _actionInfoLabel, 3, Edge.Right, _leftIcon);
            SpringLayout.SetConstraint(Edge.Bottom, _actionInfoLabel, -1, Edge.Bottom, this);

            SpringLayout.SetConstraint(Edge.Right, _closeMessage, -AcceptedButtonRightSpace, Edge.Right, this);
            SpringLayout.SetConstraint(Edge.Bottom, _closeMessage, -1, Edge.Bottom, this);

            // The controls are chained right to left from the close-message button. When finished,
            // open-folder sits 8 px left of it and the info label stops 3 px before open-folder.
            // Otherwise cancel sits 8 px left of close-message, stop sits 5 px left of cancel, and
            // the label ends at stop. An offset of 2 to close-message's bottom drops these
            // buttons' bottoms 2 px lower than it.
            if (IsActionFinish)
            {
                SpringLayout.SetConstraint(Edge.Right, _openFolderButton, -8, Edge.Left, _closeMessage);
                SpringLayout.SetConstraint(Edge.Bottom, _openFolderButton, 2, Edge.Bottom, _closeMessage);

                SpringLayout.SetConstraint(Edge.Right, _actionInfoLabel, -3, Edge.Left, _openFolderButton);
            }
            else
            {
                SpringLayout.SetConstraint(Edge.Right, _stopActionButton, -5, Edge.Left, _cancelExportButton);
                SpringLayout.SetConstraint(Edge.Bottom, _stopActionButton, 2, Edge.Bottom, _closeMessage);

                SpringLayout.SetConstraint(Edge.Right, _cancelExportButton, -8, Edge.Left, _closeMessage);
                SpringLayout.SetConstraint(Edge.Bottom, _cancelExportButton, 2, Edge.Bottom, _closeMessage);

                SpringLayout.SetConstraint(Edge.Right, _actionInfoLabel, -3, Edge.Left, _stopActionButton);
            }

            // The message counter fills the gap between the previous and next buttons, with 8 px
            // on each side.
            SpringLayout.SetConstraint(Edge.Left, _messageCountLabel, 8, Edge.Right, _previousButton);
            SpringLayout.SetConstraint(Edge.Right, _messageCountLabel, -8, Edge.Left, _nextButton);
            SpringLayout.SetConstraint(Edge.Bottom, _messageCountLabel, -1, Edge.Bottom, this);

            SpringLayout.SetConstraint(Edge.Left, _previousButton, 8, Edge.Right, _closeMessage);
            SpringLayout.SetConstraint(Edge.Bottom, _previousButton, -1, Edge.Bottom, this);

            SpringLayout.SetConstraint(Edge.Right, _nextButton, -5, Edge.Left, _closeAllMessage);
            SpringLayout.SetConstraint(Edge.Bottom, _nextButton, -1, Edge.Bottom, this);

            // Close-all is pinned 5 px inside the panel's right edge, and next sits 5 px to its
            // left.
            SpringLayout.SetConstraint(Edge.Right, _closeAllMessage, -5, Edge.Right, this);
            SpringLayout.SetConstraint(Edge.Bottom, _closeAllMessage, -1, Edge.Bottom, this);
        }

        /// <summary>
        /// Disabling the stop button during protection keeps the user from stopping while only the
        /// remaining time is shown.
        /// </summary>
        protected override void UpdateElapsedRemainingTime()
        {
            _stopActionButton.IsEnabled = !_isProtectInProgress;

            // "hh" is the hours component only, so days are dropped. For example, 1 day 2 h 3 min
            // 4 s renders as "02:03:04 ". The format's trailing space plus the literal space gives
            // two spaces before the resource text.
            _stopActionButton.Text = _isProtectInProgress
                ? $"{Remaining:hh':'mm':'ss' '} {StringResources.ExportPanel_ProtectRemainingTime}"
                : $"{Elapsed:hh':'mm':'ss' '} {StringResources.ExportPanel_StopExportButton}";
        }

        #endregion
    }
}
