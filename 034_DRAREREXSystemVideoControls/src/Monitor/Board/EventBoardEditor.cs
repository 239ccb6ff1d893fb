/*
 * Adds a single strict-filtering toggle to the shared event-filter editor and exposes its state as
 * a boolean. The constructor creates the toggle, puts it in the base class's custom-parameters
 * container and lays it out directly under the base class's hide-panel checkbox.
 */
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ToggleButton;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.System.Video.Contracts.Controls.Monitor.Board;

namespace DRAREREX.System.Video.Controls.Monitor.Board
{
    public class EventBoardEditor : BaseEventFilterEditor, IEventBoardEditor
    {
        private readonly IToggleButton _strictFilteringCheckBox;

        public EventBoardEditor(IGraphicControlRenderer renderer, IUIControlsFactory controlsFactory)
            : base(renderer, controlsFactory)
        {
            BoardTitle = StringResources.EventBoardEditor_Title;
            // The toggle uses the checkbox skin and sizes itself to its localized text.
            _strictFilteringCheckBox = controlsFactory.CreateLayerToggleButton(CHECKBOX_SKIN_ID);
            _strictFilteringCheckBox.AutoSize = true;
            _strictFilteringCheckBox.Text = StringResources.EventBoardEditor_StrictFiltering;
            CustomParamsContainer.Controls.Add(_strictFilteringCheckBox);
            setConstraints();
        }



        /// <summary>
        /// The flag reads and writes the toggle's state directly, with no separate field and no
        /// change event.
        /// </summary>
        public bool StrictFilteringFlag
        {
            get
            {
                return _strictFilteringCheckBox.IsToggleOn;
            }
            set
            {
                _strictFilteringCheckBox.IsToggleOn = value;
            }
        }

        private void setConstraints()
        {
            // The toggle is handed to the base class as its top custom control, then aligned with
            // the hide-panel checkbox's left edge, 2 units below it.
            TopCustomControl = _strictFilteringCheckBox;
            CustomParamsLayout.SetConstraint(Edge
                .Top, _strictFilteringCheckBox, 2, Edge.Bottom, HidePanelCheckBox);
            CustomParamsLayout.SetConstraint(Edge.Left, _strictFilteringCheckBox, 0, Edge.Left, HidePanelCheckBox);
        }
    }
}
