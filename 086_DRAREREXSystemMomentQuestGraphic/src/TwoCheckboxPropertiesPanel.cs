/*
 * Shows two toggle buttons that work as a pair of radio buttons. Each toggle has a label
 * underneath, and both sit below a shared image box. When the user turns one toggle on, the other
 * is turned off, and the checked one is disabled so it cannot be unchecked by clicking. Listeners
 * then get PropertyChanged and read the two boolean properties. The
 * _viewRadioButtonValueSettingInProgress flag stops the panel's own toggle writes from being
 * handled as user clicks. Whenever a toggle moves, the panel widens or narrows so the toggle, the
 * wider label and the border padding all fit.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ToggleButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ImageBox;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Label;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.System.MomentQuest.Contract.Control.Parameters;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.MomentQuest.GraphicControls.ControlPanel
{    
    /// <summary>
    /// The constructor must create _xImage and assign both labels before setControlConstraints
    /// runs, because the constraints refer to all of them.
    /// </summary>
    public class TwoCheckboxPropertiesPanel : BaseParameterView, ITwoCheckboxPropertiesPanel
    {        
        /// <summary>
        /// Skin id passed to the factory for the image box that both toggles are placed under.
        /// </summary>
        public const string X_IMAGE_BOX_SKIN_ID = "{6394F42D-6CF3-4732-A6F3-FCC5070BAA54}";
        /// <summary>
        /// Used both for the horizontal gap in the width calculation and for the vertical gaps in
        /// the layout constraints.
        /// </summary>
        private const int HORIZONTAL_PADDING_BETWEEN_ELEMENTS = 4;
        private const int HORIZONTAL_BORDER_PADDING = 10;
        
        private IToggleButton _firstValueControl;
        private IToggleButton _secondValueControl;
        private ILabel _firstLabel;
        private ILabel _secondLabel;
        private readonly IImageBox _xImage;
        /// <summary>
        /// True only while setRadioButtonsValuesAndEnable is writing toggle states, so that
        /// valueControl_CheckedChanged ignores those writes.
        /// </summary>
        private bool _viewRadioButtonValueSettingInProgress = false;

        public event EventHandler PropertyChanged;
        
        public TwoCheckboxPropertiesPanel(string skinId, IGraphicControlRenderer renderer, IGraphicControlsFactory factory, IToggleButton button, IToggleButton firstValueControl, IToggleButton secondValueControl, IToggleButton visibleButton, ILabel firstLabel, ILabel secondLabel) 
              : base(skinId, renderer, factory.LayerFactory, button, visibleButton)
        {
            Guard.ArgumentNotNull(factory, "factory");

            initializePropertyControls(firstValueControl, secondValueControl);
            _xImage = factory.CreateImageBox(X_IMAGE_BOX_SKIN_ID);
            Controls.Add(_xImage);
            initializeLabels(firstLabel, secondLabel);
            setControlConstraints();
        }

        /// <summary>
        /// The setters write IsToggleOn directly and do not go through
        /// setRadioButtonsValuesAndEnable, so they do not change the toggles' enabled state.
        /// </summary>
        public bool FirstPropertyValue
        {
            get { return _firstValueControl.IsToggleOn; }
            set { _firstValueControl.IsToggleOn = value; }
        }

        public bool SecondPropertyValue
        {
            get { return _secondValueControl.IsToggleOn; }
            set { _secondValueControl.IsToggleOn = value; }
        }

        /// <summary>
        /// Read once in OnSkinApplied, so a value assigned after the skin is applied does not move
        /// the image until the skin is applied again.
        /// </summary>
        public Point XImageLocation
        {
            get;
            set;
        }

        // --------
        // Skin related methods
        // --------

        protected override void OnSkinApplied()
        {
            base.OnSkinApplied();
            // Toggles size themselves to their content, so their Width, which
            // valueControl_LocationChanged uses, follows the skin.
            _firstValueControl.AutoSize = true;
            _secondValueControl.AutoSize = true;
            _xImage.Location = XImageLocation;
        }

        protected override void SetEnableToValueControls()
        {
            base.SetEnableToValueControls();
            // Reapplies the current checked states so each toggle's enabled flag follows IsActive
            // again after the base class has updated it.
            setRadioButtonsValuesAndEnable(_firstValueControl.IsToggleOn, _secondValueControl.IsToggleOn);
        }
        
        // --------
        // Initializing controls
        // --------
        
        private void initializePropertyControls(IToggleButton firstValueControl, IToggleButton secondValueControl)
        {
            _firstValueControl = Guard.ArgumentNotNull(firstValueControl, "[TwoCheckboxPropertiesPanel]: firstValueControl should not be null");
            initPropertyValueControl(_firstValueControl);
            // Both toggles share one handler, which works from the sender's own position and size.
            _firstValueControl.LocationChanged += valueControl_LocationChanged;

            _secondValueControl = Guard.ArgumentNotNull(secondValueControl, "[TwoCheckboxPropertiesPanel]: secondValueControl should not be null");
            initPropertyValueControl(_secondValueControl);
            _secondValueControl.LocationChanged += valueControl_LocationChanged;
        }

        private void valueControl_LocationChanged(object sender, EventArgs e)
        {
            IToggleButton control = sender as IToggleButton;
            // Example: a toggle at X=20 with Width 16, plus a gap of 4 and a widest label of 40,
            // reaches 80; adding the border padding of 10 gives a panel width of 90.
            int checkboxWidthPlusPaddingToTheRightEdge = control.Location.X + control.Width + HORIZONTAL_PADDING_BETWEEN_ELEMENTS + getMaxLabelWidth();
            int newWidth = checkboxWidthPlusPaddingToTheRightEdge + HORIZONTAL_BORDER_PADDING;
            if (Size.Width != newWidth)
            {
                // The height is kept. The parent's layout is revalidated only when the width
                // actually changes, which avoids needless relayout passes.
                Size = new Size(newWidth, Size.Height);
                Parent.ValidateLayout();
            }
        }
        
        private void initPropertyValueControl(IToggleButton valueControl)
        {
            Controls.Add(valueControl);
            valueControl.CheckedChanged += valueControl_CheckedChanged;
        }

        private void initializeLabels(ILabel firstLabel, ILabel secondLabel)
        {
            _firstLabel = Guard.ArgumentNotNull(firstLabel, "[TwoCheckboxPropertiesPanel]: firstLabel should not be null or empty");
            Controls.Add(_firstLabel);
            _secondLabel = Guard.ArgumentNotNull(secondLabel, "[TwoCheckboxPropertiesPanel]: secondLabel should not be null or empty");
            Controls.Add(_secondLabel);
        }

        private void valueControl_CheckedChanged(object sender, EventArgs e)
        {
            // Skips the notifications raised by the panel's own writes in
            // setRadioButtonsValuesAndEnable; without this, those writes would be handled again as
            // user input.
            if (_viewRadioButtonValueSettingInProgress)
                return;
            
            IToggleButton changedValueControl = sender as IToggleButton;
            if (changedValueControl == null)
                return;
            
            // Only a toggle turning on is acted on, and a toggle turning off raises nothing.
            // Example: checking the second toggle gives (false, true), which unchecks the first,
            // disables the second and raises PropertyChanged once.
            if (changedValueControl.IsToggleOn)
            {
                if (changedValueControl == _firstValueControl)
                {
                    setRadioButtonsValuesAndEnable(true, false);
                }
                else
                {
                    setRadioButtonsValuesAndEnable(false, true);
                }
                
                onPropertyChanged();
            }
        }
        
        private void setRadioButtonsValuesAndEnable(bool isFirstChecked, bool isSecondChecked)
        {
            // The flag is set before either toggle is written and cleared after both, so no
            // partial state reaches valueControl_CheckedChanged.
            _viewRadioButtonValueSettingInProgress = true;
            
            setRadioButtonControlValue(_firstValueControl, isFirstChecked);
            setRadioButtonControlValue(_secondValueControl, isSecondChecked);
            _viewRadioButtonValueSettingInProgress = false;
        }
        
        private void setRadioButtonControlValue(IToggleButton control, bool isChecked)
        {
            control.IsToggleOn = isChecked;
            // A checked toggle is always disabled. An unchecked toggle is enabled only while the
            // panel is active, so an inactive panel disables both.
            control.IsEnabled = !isChecked && IsActive;
        }

        private int getMaxLabelWidth()
        {
            return Math.Max(_firstLabel.Width, _secondLabel.Width);
        }
        
        private void setControlConstraints()
        {
            // Each control is taken out of the spring layout and then attached again by explicit
            // constraints: the first pair on the left edge, the second pair on the right.
            SpringLayout.RemoveLayoutControl( _firstValueControl);
            SpringLayout.RemoveLayoutControl( _firstLabel);
            SpringLayout.SetConstraint( Edge.Left, _firstValueControl, 0, Edge.Left, this);
            // The toggle's top sits 4 below the image's bottom, and its label's top sits 4 below
            // the toggle.
            SpringLayout.SetConstraint( Edge.Top, _firstValueControl, HORIZONTAL_PADDING_BETWEEN_ELEMENTS, Edge.Bottom, _xImage);
            SpringLayout.SetConstraint( Edge.Left, _firstLabel, 0, Edge.Left, this);
            SpringLayout.SetConstraint( Edge.Top, _firstLabel, HORIZONTAL_PADDING_BETWEEN_ELEMENTS, Edge.Bottom, _firstValueControl);
            
            SpringLayout.RemoveLayoutControl( _secondValueControl);
            SpringLayout.RemoveLayoutControl( _secondLabel);
            SpringLayout.SetConstraint( Edge.Right, _secondLabel, 0, Edge.Right, this);
            SpringLayout.SetConstraint( Edge.Top, _secondLabel, HORIZONTAL_PADDING_BETWEEN_ELEMENTS, Edge.Bottom, _secondValueControl);
            SpringLayout.SetConstraint( Edge.Right, _secondValueControl, 0, Edge.Right, this);
            SpringLayout.SetConstraint( Edge.Top, _secondValueControl, HORIZONTAL_PADDING_BETWEEN_ELEMENTS, Edge.Bottom, _xImage);
        }
        
        private void onPropertyChanged()
        {
            // Carries no data; handlers read FirstPropertyValue and SecondPropertyValue to get the
            // new state.
            PropertyChanged.Call(this);
        }
    }
}
