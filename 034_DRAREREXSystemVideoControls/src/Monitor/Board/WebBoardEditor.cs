/*
 * Editor panel for a web board with two labelled text boxes, for the URL and the script path,
 * stacked below the base editor's hide-panel check box in the custom parameters area. The
 * properties read and write those boxes' text directly, and the engine is fixed.
 */
namespace DRAREREX.System.Video.Controls.Monitor.Board
{
    using DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams;
    using DRAREREX.Framework.UI.Contracts.Factories;
    using DRAREREX.Framework.UI.Contracts.GraphicControls;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.Label;
    using DRAREREX.Framework.UI.Contracts.LayoutManager;
    using DRAREREX.Framework.UI.GraphicControls.UniversalControls;
    using DRAREREX.Framework.UI.LocalizableResources;
    using DRAREREX.System.Video.Contracts.Controls.Monitor.Board;
    using global::System.Collections.Generic;

    public class WebBoardEditor : BaseBoardEditor, IWebBoardEditor
    {
        private readonly TextBox _urlBox = new TextBox();
        private readonly TextBox _scriptBox = new TextBox();
        
        public WebBoardEditor(IGraphicControlRenderer renderer, IUIControlsFactory controlsFactory)
            : base(renderer, controlsFactory)
        {
            BoardTitle = StringResources.WebBoardEditor_Title;
            // Minimal height of the custom parameter area that holds both rows.
            CustomParamsMinimalHeight = 168;
            var urlAddressLabel = controlsFactory.CreateLabel(NAME_DESCRIPTION_SKIN_ID);
            urlAddressLabel.Text = StringResources.WebBoardEditor_UrlLabel;
            CustomParamsContainer.Controls.Add(urlAddressLabel);
            var scriptLabel = controlsFactory.CreateLabel(NAME_DESCRIPTION_SKIN_ID);
            scriptLabel.Text = StringResources.WebBoardEditor_Script;
            CustomParamsContainer.Controls.Add(scriptLabel);
            CustomParamsContainer.Controls.Add(_urlBox);
            CustomParamsContainer.Controls.Add(_scriptBox);

            // The label sits 10 px in from the left and 10 px below the check box. Its box starts
            // 2 px right of the label, stops 20 px short of the right edge and spans from 6 to 30
            // px below the check box, so the box is 24 px tall and its top is 4 px above the
            // label's.
            CustomParamsLayout.SetConstraint(Edge.Left, urlAddressLabel, 10, Edge.Left, CustomParamsContainer);
            CustomParamsLayout.SetConstraint(Edge.Top, urlAddressLabel, 10, Edge.Bottom, HidePanelCheckBox);
            CustomParamsLayout.SetConstraint(Edge.Left, _urlBox, 2, Edge.Right, urlAddressLabel);
            CustomParamsLayout.SetConstraint(Edge.Right, _urlBox, -20, Edge.Right, CustomParamsContainer);
            CustomParamsLayout.SetConstraint(Edge.Top, _urlBox, 6, Edge.Bottom, HidePanelCheckBox);
            CustomParamsLayout.SetConstraint(Edge.Bottom, _urlBox, 30, Edge.Bottom, HidePanelCheckBox);

            CustomParamsLayout.SetConstraint(Edge.Left, scriptLabel, 10, Edge.Left, CustomParamsContainer);
            // The script row repeats the same offsets, measured from the URL box's bottom instead
            // of the check box.
            CustomParamsLayout.SetConstraint(Edge.Top, scriptLabel, 10, Edge.Bottom, _urlBox);
            CustomParamsLayout.SetConstraint(Edge.Left, _scriptBox, 2, Edge.Right, scriptLabel);
            CustomParamsLayout.SetConstraint(Edge.Right, _scriptBox, -20, Edge.Right, CustomParamsContainer);
            CustomParamsLayout.SetConstraint(Edge.Top, _scriptBox, 6, Edge.Bottom, _urlBox);
            CustomParamsLayout.SetConstraint(Edge.Bottom, _scriptBox, 30, Edge.Bottom, _urlBox);
        }

        public override IEnumerable<BoardViewState> GetAllowedBoardViewStates()
        {
            // No view states are offered; a new empty list is returned on each call.
            return new List<BoardViewState>();
        }

        /// <summary>
        /// Plain pass-throughs to the text box, with no trimming or validation.
        /// </summary>
        public string UrlAddress { get { return _urlBox.Text; } set { _urlBox.Text = value; } }

        /// <summary>
        /// The getter returns WebEngine.Default whatever was assigned, and the setter keeps
        /// nothing.
        /// </summary>
        public WebEngine Engine { get { return WebEngine.Default; } set { } }

        public string ScriptPath { get { return _scriptBox.Text; } set { _scriptBox.Text = value; } }
    }
}
