namespace DRAREREX.Framework.UI.GraphicControls.SearchFragmentEventDataDialog
{
    using global::System;
    using global::System.Linq;

    using DRAREREX.BusinessLayer.Contracts;
    using DRAREREX.Framework.UI.Contracts.Factories;
    using DRAREREX.Framework.UI.Contracts.GraphicControls;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ToggleButton;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.EventFilterDialog;
    using DRAREREX.Framework.UI.GraphicControls.EventFilterDialog;
    using DRAREREX.Framework.UI.LocalizableResources;
    using DRAREREX.Framework.Utility;

    /// <summary>
    /// Alert types selector.
    /// </summary>
    public class AlertTypeSelector : AbstractEventFilterView, IEventFilterView
    {
        /// <summary>
        /// Master check box created for EventFilter.None; its state mirrors whether any other
        /// alert type box is on.
        /// </summary>
        private IToggleButton _alerts;

        /// <summary>
        /// Initializes a new instance of the <see cref="AlertTypeSelector"/> class.
        /// </summary>
        /// <param name="skinId">The skin id.</param>
        /// <param name="renderer">The renderer.</param>
        /// <param name="factory">The UI controls factory.</param>
        public AlertTypeSelector(String skinId, IGraphicControlRenderer renderer, IUIControlsFactory factory) :
            base(skinId, EventFilter.None, renderer, factory)
        {
            initializeControls();
        }

        /// <summary>
        /// Returns selected <see cref="EventFilter"/>.
        /// </summary>
        public override EventFilter SelectedFilter
        {
            get
            {
                return GetFilter();
            }
        }


        /// <summary>
        /// Raised after a click changed the ticked alert types.
        /// </summary>
        public event EventHandler SelectedFilterChanged;

        /// <summary>
        /// Width of the widest caption.
        /// </summary>
        public int MaxLabelWidth
        {
            get { return LabelsForCheckBoxes.Keys.Max(label => label.GetRequiredWidth(label.Text)); }
        }

        /// <summary>
        /// Gets current style.
        /// </summary>
        public override IEventFilterStyle Style
        {
            get
            {
                return base.Style;
            }

            set
            {
                // Spacing and margins come from the style, so a new style forces a full relayout.
                base.Style = value;
                ArrangeFilterControls();
            }
        }

        /// <summary>Manages processing of mouse click on label for check box.</summary>
        /// <param name="button">Button with click on label.</param>
        protected override void ProcessingOfMouseClickOnLabel(IToggleButton button)
        {
            if(button == _alerts)
            {
                // Clicking the master's label flips it by hand, then copies its new state to every
                // other box.
                _alerts.IsToggleOn = !_alerts.IsToggleOn;
                setToggleOnForButton();
                SelectedFilterChanged.Call(this);
                return;
            }

            base.ProcessingOfMouseClickOnLabel(button);
        }

        /// <summary>
        /// Handles changes for check box.
        /// </summary>
        /// <param name="checkBox">Check box to proceed.</param>
        protected override void CheckBoxClickProcess(IToggleButton checkBox)
        {
            // The master's own toggle has already flipped here, so only the propagation to the
            // other boxes is needed.
            if(checkBox == _alerts)
            {
                setToggleOnForButton();
                SelectedFilterChanged.Call(this);
                return;
            }

            // The box's Tag holds the EventFilter it was created with, so the cast relies on every
            // non-master box being made through CreateCheckBox.
            UpdateSelectedFilter((EventFilter)checkBox.Tag);
            if(checkBox.IsToggleOn == false)
            {
                // Clearing any single alert type also clears the master box, so it never stays on
                // while a type is off. Turning a type on does not turn the master on.
                CheckBoxes.FirstOrDefault(item => item.Key == EventFilter.None).Value.IsToggleOn = false;
            }
            SelectedFilterChanged.Call(this);
        }

        public override void InitCheckBoxes(EventFilter filter)
        {
            base.InitCheckBoxes(filter);
            // After the base restores the boxes from the filter, the master shows on when at least
            // one other box is on, and off when none is.
            _alerts.IsToggleOn = CheckBoxes.Values.Any(button => button != _alerts && button.IsToggleOn);
        }

        /// <summary>
        /// Arranges filter's radio buttons and it's labels.
        /// </summary>
        protected override void ArrangeFilterControls()
        {
            // set group paddings
            Padding = Style.GroupPadding;
            // remore all layout constraints
            SpringLayout.DiscardConstraints();

            IToggleButton previous = null;

            // Each box is placed relative to the one before it, so the arranged order follows
            // CheckBoxes enumeration order.
            foreach(var checkBox in CheckBoxes.Values)
            {
                ArrangeCheckBox(checkBox, Style.CheckBoxMargin, this, previous);

                previous = checkBox;
            }

            foreach(var labelAndCheckBox in LabelsForCheckBoxes)
            {
                SetConstraintsToLabel(SpringLayout, this, labelAndCheckBox.Key, labelAndCheckBox.Value);
            }
        }

        /// <summary>
        /// Initializes controls.
        /// </summary>
        private void initializeControls()
        {
            // The master box is created first so it lays out above the individual alert types.
            _alerts = CreateCheckBox(EventFilter.None);
            CreateLabel(StringResources.EventsFilterDialog_Alerts, _alerts, out _);
            IToggleButton previous = CreateCheckBox(EventFilter.Warning);
            CreateLabel(StringResources.EventsFilterDialog_Warning, previous, out _);
            previous = CreateCheckBox(EventFilter.Alarm);
            CreateLabel(StringResources.EventsFilterDialog_Alarm, previous, out _);
            previous = CreateCheckBox(EventFilter.Unclassified);
            CreateLabel(StringResources.EventsFilterDialog_Unclassified, previous, out _);
            previous = CreateCheckBox(EventFilter.False);
            CreateLabel(StringResources.EventsFilterDialog_False, previous, out _);
        }

        private void setToggleOnForButton()
        {
            // Iterates the label map rather than CheckBoxes, so only boxes that were given a label
            // are switched.
            foreach(var checkBoxAndLabel in LabelsForCheckBoxes)
            {
                if(checkBoxAndLabel.Value != _alerts)
                {
                    checkBoxAndLabel.Value.IsToggleOn = _alerts.IsToggleOn;
                }
            }
        }
    }
}
