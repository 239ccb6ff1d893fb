/*
 * Edits message-board settings by placing a rules view below the inherited filter-element controls
 * and keeping the two in step. Each resize of the rules view feeds its height change into the
 * custom-parameter area's minimal height. Each resize also re-checks whether the bound rules
 * select any camera mode; if so, the filter list is emptied and locked. The rules view's right
 * edge switches between two anchors depending on the editor's width.
 */
using System;
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams;
using DRAREREX.Framework.UI.GraphicControls;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.System.Video.Contracts.Controls.Monitor.Board;


namespace DRAREREX.System.Video.Controls.Monitor.Board
{
    public class MessageBoardEditor : BaseEventFilterEditor, IMessageBoardEditor
    {
        public MessageBoardEditor(IGraphicControlRenderer renderer, IUIControlsFactory controlsFactory)
            : base(renderer, controlsFactory)
        {
            BoardTitle = StringResources.MessageBoardEditor_Title;

            // Every later resize of the rules view goes through rules_SizeChanged, which both
            // adjusts the minimal height and re-evaluates the camera modes.
            _rules.SizeChanged += rules_SizeChanged;

            // Starts at zero, as does _oldHeight, so the first rules resize sets the minimal
            // height to exactly the rules view's height.
            CustomParamsMinimalHeight = 0;
            CustomParamsContainer.Controls.Add(_rules);
            CustomParamsLayout.SetConstraint(Edge.Left, _rules, 9, Edge.Left, CustomParamsContainer);
            CustomParamsLayout.SetConstraint(Edge.Right, _rules, -21, Edge.Right, CustomParamsContainer);
            CustomParamsLayout.SetConstraint(Edge.Top, _rules, 4, Edge.Bottom, _addFilterElementButton);
        }

        /// <summary>
        /// Rules-view height recorded at the last resize; the difference from it is what gets added
        /// to CustomParamsMinimalHeight.
        /// </summary>
        private int _oldHeight;

        protected override void OnSizeChanged()
        {
            base.OnSizeChanged();

            // Above 400 wide, the right edge is pinned 391 from the container's left, which fixes
            // the width. At 400 or below it stretches to 21 short of the container's right edge,
            // the same constraint the constructor sets.
            if (Size.Width > 400)
            {
                CustomParamsLayout.SetConstraint(Edge.Right, _rules, 391, Edge.Left, CustomParamsContainer);
            }
            else
            {
                CustomParamsLayout.SetConstraint(Edge.Right, _rules, -21, Edge.Right, CustomParamsContainer);
            }
        }

        public override IEnumerable<BoardViewState> GetAllowedBoardViewStates()
        {
            return new List<BoardViewState>();
        }

        private void rules_SizeChanged(object sender, EventArgs e)
        {
            // Applies only the change in height, so other contributions to
            // CustomParamsMinimalHeight are kept. Example: rules growing from 0 to 120 adds 120,
            // and a later shrink to 80 subtracts 40.
            CustomParamsMinimalHeight += _rules.Size.Height - _oldHeight;
            _oldHeight = _rules.Size.Height;

            MessageBoardRulesParams ruleParams = _rules.DataSource as MessageBoardRulesParams;

            // A null DataSource, or one that is not MessageBoardRulesParams, counts as no camera
            // mode and leaves the filters enabled.
            bool areCameraParamsEnabled = ruleParams != null && (ruleParams.IsActiveCameraMode ||
                                                                 ruleParams.IsAlertCameraMode ||
                                                                 ruleParams.IsRelatedCameraMode);

            _filterElementsList.IsEnabled = !areCameraParamsEnabled;
            _addFilterElementButton.IsEnabled = !areCameraParamsEnabled;

            // Clearing happens only while a camera mode is on. Turning the modes off re-enables
            // the controls but does not bring back cleared elements.
            if (areCameraParamsEnabled)
            {
                _filterElementsList.Clear();
                updateBottomConstantSpring();
            }
        }

        public MessageBoardRulesParams Rules
        {
            get
            {
                // Yields null when the rules view holds no MessageBoardRulesParams.
                return _rules.DataSource as MessageBoardRulesParams;
            }
            set
            {
                _rules.DataSource = value;
            }
        }


        private readonly MessageBoardRulesView _rules = new MessageBoardRulesView();

    }
}
