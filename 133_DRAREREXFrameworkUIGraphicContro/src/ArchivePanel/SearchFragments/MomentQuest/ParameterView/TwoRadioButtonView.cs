/*
 * Shows two toggle buttons that work as a mutually exclusive pair, each with its own title label,
 * and hides the inherited header label. Setting FirstValue or SecondValue puts the other button
 * into the opposite state. A click on a button selects that button and then raises ValueChanged.
 * When each button's skin is applied, the button takes the size of its normal background image.
 * When the view's own skin is applied, the constraints for all four controls are rebuilt.
 */
using System;
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ToggleButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ArchivePanel.SearchFragments.MomentQuest.ParameterView;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Label;

namespace DRAREREX.Framework.UI.GraphicControls.ArchivePanel.SearchFragments.MomentQuest.ParameterView
{
    public class TwoRadioButtonView : BaseParameterView, ITwoRadioButtonView
    {
        /// <summary>
        /// Skin id shared by both toggle buttons.
        /// </summary>
        public const string RADIO_BUTTON_SKIN_ID = "{6FB6B2E9-8F17-4F56-A208-27E18E4C4148}";

        private IToggleButton _firstButton;
        private IToggleButton _secondButton;
        private ILabel _firstTitle;
        private ILabel _secondTitle;

        #region Constructors
        public TwoRadioButtonView(IUIControlsFactory factory, IGraphicControlRenderer renderer)
            : base(factory, renderer)
        {
            initializeButton();
            // The two title labels take the place of the header label.
            HeaderLabel.IsVisible = false;
        }

        #endregion

        #region public members
        /// <summary>
        /// Raised only from the click handlers, so setting FirstValue or SecondValue in code does
        /// not notify subscribers.
        /// </summary>
        public event EventHandler ValueChanged;

        public string FirstTitle
        {
            get { return _firstTitle.Text; }
            set { _firstTitle.Text = value; }
        }

        public string SecondTitle
        {
            get { return _secondTitle.Text; }
            set { _secondTitle.Text = value; }
        }

        public bool FirstValue
        {
            get { return _firstButton.IsToggleOn; }

            // The second button always gets the opposite state; for example, FirstValue = false
            // turns the second button on.
            set
            {
                _firstButton.IsToggleOn = value;
                _secondButton.IsToggleOn = !value;
            }
        }

        public bool SecondValue
        {
            get { return _secondButton.IsToggleOn; }

            // Mirrors FirstValue, so at most one button is on after either setter runs.
            set
            {
                _secondButton.IsToggleOn = value;
                _firstButton.IsToggleOn = !value;
            }
        }
        #endregion

        #region protected members
        protected override void OnSkinApplied()
        {
            setConstraint();
            base.OnSkinApplied();
        }
        #endregion

        #region private members
        private void initializeButton()
        {
            // Both buttons share one skin id and one SkinApplied handler, and both titles use the
            // base class's header label skin.
            _firstButton = Factory.CreateLayerToggleButton(RADIO_BUTTON_SKIN_ID);
            _firstButton.Click += firstButton_Click;
            _firstButton.SkinApplied += button_SkinApplied;
            Controls.Add(_firstButton);
            _secondButton = Factory.CreateLayerToggleButton(RADIO_BUTTON_SKIN_ID);
            _secondButton.Click += secondButton_Click;
            _secondButton.SkinApplied += button_SkinApplied;
            Controls.Add(_secondButton);
            _firstTitle = Factory.CreateLabel(HEADER_LABEL_SKIN_ID);
            Controls.Add(_firstTitle);
            _secondTitle = Factory.CreateLabel(HEADER_LABEL_SKIN_ID);
            Controls.Add(_secondTitle);
        }

        private void secondButton_Click(object sender, EventArgs e)
        {
            // The value is set to true even when this button is already on, so clicking a selected
            // button still raises ValueChanged.
            SecondValue = true;
            onValueChanged();
        }

        private void firstButton_Click(object sender, EventArgs e)
        {
            FirstValue = true;
            onValueChanged();
        }

        private void onValueChanged()
        {
            // The null check skips raising the event when there are no subscribers.
            if (ValueChanged != null)
            {
                ValueChanged(this, EventArgs.Empty);
            }
        }

        private void button_SkinApplied(object sender, EventArgs e)
        {
            IToggleButton button = sender as IToggleButton;
            // When no normal background image is set, the button keeps its current size.
            if (button != null && button.SimpleButtonStyle.NormalBackgroundImage != null)
            {
                button.Size = ResourceManager.GetResourceSize(button.SimpleButtonStyle.NormalBackgroundImage);
            }
        }

        private void setConstraint()
        {
            SpringLayout.RemoveLayoutControl(_firstTitle);
            SpringLayout.RemoveLayoutControl(_secondTitle);
            SpringLayout.RemoveLayoutControl(_firstButton);
            SpringLayout.RemoveLayoutControl(_secondButton);

            // The first button is pinned to the top-left corner and the second to the top-right
            // corner.
            SpringLayout.SetConstraint(Edge.Left, _firstButton, 0, Edge.Left, this);
            SpringLayout.SetConstraint(Edge.Top, _firstButton, 0, Edge.Top, this);
            SpringLayout.SetConstraint(Edge.Right, _secondButton, 0, Edge.Right, this);
            SpringLayout.SetConstraint(Edge.Top, _secondButton, 0, Edge.Top, this);

            SpringLayout.SetConstraint(Edge.Left, _firstTitle, 0, Edge.Left, this);
            // Each title sits Offset below its button and ends at the top of
            // RemoveParameterButton; the first title is aligned to the left edge and the second to
            // the right edge.
            SpringLayout.SetConstraint(Edge.Top, _firstTitle, Offset, Edge.Bottom, _firstButton);
            SpringLayout.SetConstraint(Edge.Bottom, _firstTitle, 0, Edge.Top, RemoveParameterButton);

            SpringLayout.SetConstraint(Edge.Right, _secondTitle, 0, Edge.Right, this);
            SpringLayout.SetConstraint(Edge.Top, _secondTitle, Offset, Edge.Bottom, _secondButton);
            SpringLayout.SetConstraint(Edge.Bottom, _secondTitle, 0, Edge.Top, RemoveParameterButton);
        }
        #endregion
    }
}
