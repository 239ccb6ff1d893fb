using System;
using System.Drawing;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.CompositeBackgroundButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Label;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.Layouts.Springs;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.Framework.UI.GraphicControls.Picker.PickerParts
{
    /// <summary>
    /// Provides base functionality for pickers parts.
    /// </summary>
    /// <typeparam name="T">Type of the selected item in the parts list</typeparam>
    public abstract class AbstractPickerPart<T> : Widget.Widget
    {
        /// <summary>
        /// The increase button name.
        /// </summary>
        public const string INCREASE_BUTTON_NAME = "Increase_button";
       
        /// <summary>
        /// The decrease button name.
        /// </summary>
        public const string DECREASE_BUTTON_NAME = "Decrease_button";
        
        /// <summary>
        /// The increase button skin id.
        /// </summary>
        public const string INCREASE_BUTTON_SKIN = "Picker_part_increase_button_skin";
       
        /// <summary>
        /// The decrease button skin id.
        /// </summary>
        public const string DECREASE_BUTTON_SKIN = "Picker_part_decrease_button_skin";
        
        /// <summary>
        /// The value label skin id.
        /// </summary>
        public const string VALUE_LABEL_SKIN = "Value_label_skin";

        /// <summary>
        /// The default buttons height.
        /// </summary>
        public const int DEFAULT_BUTTONS_HEIGHT = 8;

        /// <summary>
        /// The default digit format.
        /// </summary>
        public const string DIGIT_FORMAT = "00";
        /// <summary>
        /// Holds the value being edited. The ValueContainer setter also subscribes to its
        /// ValueChanged event, and the constructor subscribes to the initial container itself.
        /// </summary>
        private ValueContainer<T> _valueContainer;
        private ILabel _valueLabel;
        private ICompositeBackgroundButton _decreaseButton;
        private ICompositeBackgroundButton _increaseButton;
        private readonly IGlobalEvents _globalEvents;
        /// <summary>
        /// Turns a held button into repeated increase or decrease calls. It is advanced once per
        /// frame in ProcessPrepareScene.
        /// </summary>
        private readonly Scroller _scroller;

        /// <summary>
        /// Initializes a new instance of the <see cref="T:DRAREREX.Framework.UI.GraphicControls.Picker.PickerParts.AbstractPickerPart`1"/> class.
        /// </summary>
        /// <param name="valueContainer">Value container.</param>
        /// <param name="skinId">Skin identifier.</param>
        /// <param name="controlRenderer">Control renderer.</param>
        /// <param name="controlsFactory">Controls factory.</param>
        /// <param name="increaseButton">Increase button.</param>
        /// <param name="decreaseButton">Decrease button.</param>
        /// <param name="valueLabel">Value label.</param>
        protected AbstractPickerPart(ValueContainer<T> valueContainer, string skinId, IGraphicControlRenderer controlRenderer, IGraphicControlsFactory controlsFactory, ICompositeBackgroundButton increaseButton, ICompositeBackgroundButton decreaseButton, ILabel valueLabel) : base(skinId, controlRenderer, controlsFactory.LayerFactory)
        {
            // This assignment bypasses the ValueContainer setter, so the ValueChanged handler for
            // the container passed in here is attached below, once the label exists.
            _valueContainer = Guard.ArgumentNotNull(valueContainer, "valueContainer");
            _scroller = new Scroller();
            _scroller.IncreaseOrDecreaseCurrentValue += scroller_IncreaseOrDecreaseCurrentValue;
            // The buttons and the label must exist before setConstraints runs, because the label's
            // constraints refer to both buttons.
            inizializeIncreaseButton(increaseButton);
            inizializeDecreaseButton(decreaseButton);
            inizializevalueLabel(valueLabel);
            // Layout must be a SpringLayout before setConstraints and SetButtonsHeight are used,
            // since springLayout casts it to that type.
            Layout = new SpringLayout();
            setConstraints();
            // This shows the initial value. It calls the abstract GetStringValue before any
            // derived constructor body has run.
            updateValueText();
            _valueContainer.ValueChanged += value_ValueChanged;
            // This subscription is held until Dispose. Without the removal there, the global event
            // source would keep the part alive.
            _globalEvents = ServiceLocator.GetInstance<IGlobalEvents>();
            _globalEvents.GlobalMouseMove += globalEvents_GlobalMouseMove;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:DRAREREX.Framework.UI.GraphicControls.Picker.PickerParts.AbstractPickerPart`1"/> class.
        /// </summary>
        /// <param name="valueContainer">Value container.</param>
        /// <param name="skinId">Skin identifier.</param>
        /// <param name="controlRenderer">Control renderer.</param>
        /// <param name="controlsFactory">Controls factory.</param>
        protected AbstractPickerPart(ValueContainer<T> valueContainer, string skinId, IGraphicControlRenderer controlRenderer, IGraphicControlsFactory controlsFactory) : this(valueContainer, skinId, controlRenderer, controlsFactory, controlsFactory.CreateCompositeBackgroundButton(INCREASE_BUTTON_SKIN), controlsFactory.CreateCompositeBackgroundButton(DECREASE_BUTTON_SKIN),
                                           controlsFactory.CreateLabel(VALUE_LABEL_SKIN, true))
        {
        }

        private SpringLayout springLayout
        {
            get
            {
                // Throws InvalidCastException if Layout has been replaced by anything other than a
                // SpringLayout.
                return (SpringLayout) Layout;
            }
        }

        /// <summary>
        /// Gets or sets value container.
        /// </summary>
        /// <value>The value container.</value>
        public ValueContainer<T> ValueContainer
        {
            get
            {
                return _valueContainer;
            }
            set
            {
                Guard.ArgumentNotNull(value, "value");
                // Detaches from the old container so its changes no longer update this label.
                if (_valueContainer != null)
                {
                    _valueContainer.ValueChanged -= value_ValueChanged;
                }

                _valueContainer = value;
                _valueContainer.ValueChanged += value_ValueChanged;
            }
        }

        /// <summary>
        /// Unsubscribes from global mouse events and releases the resources used by the control.
        /// </summary>
        public override void Dispose()
        {
            // Must run before base.Dispose so that no mouse-move callback reaches a disposed
            // control.
            _globalEvents.GlobalMouseMove -= globalEvents_GlobalMouseMove;
            base.Dispose();
        }

        /// <summary>
        /// Sets height for increase and decrease buttons
        /// </summary>
        /// <param name="height">Height in pixels</param>
        public void SetButtonsHeight(int height)
        {
            // Overrides the DEFAULT_BUTTONS_HEIGHT size set in the constraint methods. The label
            // stretches between the two buttons, so taller buttons leave it less room.
            springLayout.GetConstraints(_increaseButton).Height = Spring.Constant(height);
            springLayout.GetConstraints(_decreaseButton).Height = Spring.Constant(height);
        }

        /// <summary>
        /// Should be called at the beginning of the rendering phase of drawing pipeline.
        /// Called once per frame.
        /// </summary>
        protected override void ProcessPrepareScene()
        {
            // Advances scrolling before the scene is drawn, so any value change in this frame
            // appears in the same frame.
            _scroller.UpdateScrollingAccumulatorAndSpeed();
            base.ProcessPrepareScene();
        }

        private void setConstraints()
        {
            setIncreaseButtonConstraints();
            setDecreaseButtonConstraints();
            setLabelConstraints();
        }

        private void setIncreaseButtonConstraints()
        {
            SpringLayout layout = springLayout;
            // Width 0 is a placeholder, because the left and right edges are pinned to the part's
            // edges. Only the height of 8 takes effect.
            _increaseButton.Size = new Size(0, DEFAULT_BUTTONS_HEIGHT);
            layout.SetConstraint(Edge.Top, _increaseButton, 0, Edge.Top, this);
            layout.SetConstraint(Edge.Left, _increaseButton, 0, Edge.Left, this);
            layout.SetConstraint(Edge.Right, _increaseButton, 0, Edge.Right, this);
        }

        private void setDecreaseButtonConstraints()
        {
            SpringLayout layout = springLayout;
            _decreaseButton.Size = new Size(0, DEFAULT_BUTTONS_HEIGHT);
            layout.SetConstraint(Edge.Bottom, _decreaseButton, 0, Edge.Bottom, this);
            layout.SetConstraint(Edge.Left, _decreaseButton, 0, Edge.Left, this);
            layout.SetConstraint(Edge.Right, _decreaseButton, 0, Edge.Right, this);
        }

        private void setLabelConstraints()
        {
            SpringLayout layout = springLayout;
            // The label fills the space between the two buttons. With a part height of 30 and
            // 8-pixel buttons, the label is 14 pixels tall.
            layout.SetConstraint(Edge.Top, _valueLabel, 0, Edge.Bottom, _increaseButton);
            layout.SetConstraint(Edge.Bottom, _valueLabel, 0, Edge.Top, _decreaseButton);
            layout.SetConstraint(Edge.Left, _valueLabel, 0, Edge.Left, this);
            layout.SetConstraint(Edge.Right, _valueLabel, 0, Edge.Right, this);
        }

        private void inizializevalueLabel(ILabel valueLabel)
        {
            _valueLabel = Guard.ArgumentNotNull(valueLabel, "valueLabel");
            // Disabling the label keeps it from taking mouse input over the middle of the part.
            _valueLabel.IsEnabled = false;
            Controls.Add(_valueLabel);
        }

        private void inizializeDecreaseButton(ICompositeBackgroundButton decreaseButton)
        {
            _decreaseButton = Guard.ArgumentNotNull(decreaseButton, "decreaseButton");
            _decreaseButton.Name = DECREASE_BUTTON_NAME;
            _decreaseButton.MouseDown += decreaseButton_MouseDown;
            _decreaseButton.MouseUp += decreaseButton_MouseUp;
            _decreaseButton.MouseLeave += buttons_MouseLeave;
            // Both buttons start hidden. They appear only while the global mouse position is
            // inside this part.
            _decreaseButton.IsVisible = false;
            Controls.Add(_decreaseButton);
        }

        private void inizializeIncreaseButton(ICompositeBackgroundButton increaseButton)
        {
            _increaseButton = Guard.ArgumentNotNull(increaseButton, "increaseButton");
            _increaseButton.Name = INCREASE_BUTTON_NAME;
            _increaseButton.MouseDown += increaseButton_MouseDown;
            _increaseButton.MouseUp += increaseButton_MouseUp;
            _increaseButton.MouseLeave += buttons_MouseLeave;
            _increaseButton.IsVisible = false;
            Controls.Add(_increaseButton);
        }

        private void buttons_MouseLeave(object sender, EventArgs e)
        {
            // Leaving a button while it is held stops scrolling, because the MouseUp might then go
            // elsewhere.
            stopScrolling();
        }

        private void increaseButton_MouseDown(object sender, EventArgs e)
        {
            _scroller.StartScrolling(true);
            // While a button is held, animation stays active so frames keep being prepared and the
            // scroller keeps advancing.
            IsAnimationActive = true;
        }

        private void increaseButton_MouseUp(object sender, EventArgs e)
        {
            stopScrolling();
        }

        private void stopScrolling()
        {
            _scroller.StopScrolling();
            IsAnimationActive = false;
        }

        private void decreaseButton_MouseDown(object sender, EventArgs e)
        {
            _scroller.StartScrolling(false);
            IsAnimationActive = true;
        }

        private void decreaseButton_MouseUp(object sender, EventArgs e)
        {
            stopScrolling();
        }

        private void value_ValueChanged(object sender, EventArgs e)
        {
            updateValueText();
        }

        private void updateValueText()
        {
            _valueLabel.Text = GetStringValue();
        }

        private void globalEvents_GlobalMouseMove(object sender, GlobalMouseEventArgs e)
        {
            // Uses global mouse moves so the buttons also hide when the pointer leaves without the
            // part receiving its own mouse events.
            bool isMouseInControl = ClientRectangle.Contains(this.RootPointToClient(e.Location));
            _increaseButton.IsVisible = isMouseInControl;
            _decreaseButton.IsVisible = isMouseInControl;
        }

        private void scroller_IncreaseOrDecreaseCurrentValue(object sender, DataEventArgs<bool> e)
        {
            // True means the increase direction, matching StartScrolling(true) on the increase
            // button.
            if (e.Data) IncreaseValue();
            else DecreaseValue();
        }

        /// <summary>
        /// Called when need to increase value
        /// </summary>
        protected abstract void IncreaseValue();

        /// <summary>
        /// Called when need to decrease value
        /// </summary>
        protected abstract void DecreaseValue();

        /// <summary>
        /// Gets the string value representation.
        /// </summary>
        /// <returns>String representation of the current value</returns>
        protected abstract string GetStringValue();
    }
}
