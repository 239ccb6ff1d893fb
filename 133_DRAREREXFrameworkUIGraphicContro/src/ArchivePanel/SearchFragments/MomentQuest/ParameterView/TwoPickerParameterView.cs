/*
 * Shows a parameter editor with two number pickers, each with a title label above it, set under a
 * header and above the remove-parameter button. The constructor makes all four controls through
 * the factory and adds them to Controls. Because of that, the events and properties, which hand
 * straight through to those controls, work right after construction. Each time the view's skin is
 * applied, the layout constraints are rebuilt before the base handling runs. Each picker sizes
 * itself to its background image when its own skin is applied.
 */
namespace DRAREREX.Framework.UI.GraphicControls.ArchivePanel.SearchFragments.MomentQuest.ParameterView
{
    using global::System;

    using DRAREREX.Framework.UI.Contracts.Factories;
    using DRAREREX.Framework.UI.Contracts.GraphicControls;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.ArchivePanel.SearchFragments.MomentQuest.ParameterView;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.Label;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.Picker;
    using DRAREREX.Framework.UI.Contracts.LayoutManager;

    /// <summary>Implemets <see cref="ITwoPickerParameterView"/>.</summary>
    public class TwoPickerParameterView : BaseParameterView, ITwoPickerParameterView
    {
        /// <summary>
        /// Skin id passed to the factory for both title labels, so the two titles share one look.
        /// </summary>
        public const string PICKER_TITLE_SKIN_ID = "{BE8E1EC5-78AA-49D8-A846-CCE4D99FC142}";

        private INumberPicker _firstPicker;
        private INumberPicker _secondPicker;

        private ILabel _firstTitle;
        private ILabel _secondTitle;

        public TwoPickerParameterView(IUIControlsFactory factory, IGraphicControlRenderer renderer) :
            base(factory, renderer)
        {
            // Must run in the constructor: the events, properties and constraint setup below all
            // dereference these fields without null checks.
            createPickers();
        }

        /// <summary>Occurs when second value changed.</summary>
        public event EventHandler SecondValueChanged
        {
            // Subscribers attach directly to the picker's own event, so the sender they receive is
            // the picker, not this view.
            add { _secondPicker.ValueChanged += value; }
            remove { _secondPicker.ValueChanged -= value; }
        }

        /// <summary>Occurs when first value changed.</summary>
        public event EventHandler FirstValueChanged
        {
            add { _firstPicker.ValueChanged += value; }
            remove { _firstPicker.ValueChanged -= value; }
        }

        /// <summary>Gets or sets first title.</summary>
        public string FirstTitle
        {
            get { return _firstTitle.Text; }
            set { _firstTitle.Text = value; }
        }

        /// <summary>Gets or sets second title.</summary>
        public string SecondTitle
        {
            get { return _secondTitle.Text; }
            set { _secondTitle.Text = value; }
        }

        /// <summary>Gets or sets first picker value.</summary>
        public int FirstPickerValue
        {
            get { return _firstPicker.Value; }
            set { _firstPicker.Value = value; }
        }

        /// <summary>Gets or sets second picker value.</summary>
        public int SecondPickerValue
        {
            get { return _secondPicker.Value; }
            set { _secondPicker.Value = value; }
        }

        /// <summary>Sets min/max constraints for the pickers.</summary>
        /// <param name="minValueFirst">Minimum allowed value for the first picker.</param>
        /// <param name="maxValueFirst">Maximum allowed value for the first picker.</param>
        /// <param name="minValueSecond">Minimum allowed value for the second picker.</param>
        /// <param name="maxValueSecond">Maximum allowed value for the second picker.</param>
        public void SetMinMaxConstraints(int minValueFirst, int maxValueFirst, int minValueSecond, int maxValueSecond)
        {
            // Each picker gets its own range, so the two values are limited independently of each
            // other.
            _firstPicker.SetMinMaxConstraints(minValueFirst, maxValueFirst);
            _secondPicker.SetMinMaxConstraints(minValueSecond, maxValueSecond);
        }

        ///<summary>Called when skin applied.</summary>
        protected override void OnSkinApplied()
        {
            // Constraints are set before the base handling, so whatever the base does after a skin
            // change sees the new layout.
            setConstraints();
            base.OnSkinApplied();
        }

        /// <summary>Creates pickers.</summary>
        private void createPickers()
        {
            _firstPicker = Factory.CreateNumberPicker();
            // Both pickers share one handler, which tells them apart through the sender.
            _firstPicker.SkinApplied += picker_SkinApplied;
            Controls.Add(_firstPicker);

            _secondPicker = Factory.CreateNumberPicker();
            _secondPicker.SkinApplied += picker_SkinApplied;
            Controls.Add(_secondPicker);

            _firstTitle = Factory.CreateLabel(PICKER_TITLE_SKIN_ID);
            Controls.Add(_firstTitle);
            _secondTitle = Factory.CreateLabel(PICKER_TITLE_SKIN_ID);
            Controls.Add(_secondTitle);
        }

        /// <summary>Handles skin applying.</summary>
        private void picker_SkinApplied(object sender, EventArgs e)
        {
            // A sender that is not a number picker is ignored, so no size is changed.
            var picker = sender as INumberPicker;
            if(picker != null)
            {
                // The picker takes the size of its background image resource, so its bounds follow
                // the skin rather than the layout.
                picker.Size = ResourceManager.GetResourceSize(picker.BackgroundImage);
            }
        }

        /// <summary>Sets constraints.</summary>
        private void setConstraints()
        {
            // layout constraints
            SpringLayout.RemoveLayoutControl(HeaderLabel);
            // The header and the pickers are taken out of the layout before their constraints are
            // set again on each skin application.
            SpringLayout.RemoveLayoutControl(_firstPicker);
            SpringLayout.RemoveLayoutControl(_secondPicker);

            SpringLayout.SetConstraint(Edge.Left, _firstPicker, 0, Edge.Left, this);
            // Both pickers sit Offset pixels above the top of the remove button; the first is
            // pinned left and the second right, so they share one row at opposite sides.
            SpringLayout.SetConstraint(Edge.Bottom, _firstPicker, -Offset, Edge.Top, RemoveParameterButton);

            SpringLayout.SetConstraint(Edge.Bottom, _secondPicker, -Offset, Edge.Top, RemoveParameterButton);
            SpringLayout.SetConstraint(Edge.Right, _secondPicker, 0, Edge.Right, this);

            SpringLayout.SetConstraint(Edge.HorizontalCenter, _firstTitle, 0, Edge.HorizontalCenter, _firstPicker);
            // Each title is centred on its picker, and its bottom sits 2 pixels above the picker's
            // top.
            SpringLayout.SetConstraint(Edge.Bottom, _firstTitle, -2, Edge.Top, _firstPicker);

            SpringLayout.SetConstraint(Edge.HorizontalCenter, _secondTitle, 0, Edge.HorizontalCenter, _secondPicker);
            SpringLayout.SetConstraint(Edge.Bottom, _secondTitle, -2, Edge.Top, _secondPicker);

            SpringLayout.SetConstraint(Edge.Left, HeaderLabel, 0, Edge.Left, this);
            SpringLayout.SetConstraint(Edge.Right, HeaderLabel, 0, Edge.Right, this);
            // The header spans the full width from the top of the view. Its bottom sits Offset
            // pixels above the first title, so the order from top to bottom is header, titles,
            // pickers, then the remove button.
            SpringLayout.SetConstraint(Edge.Bottom, HeaderLabel, -Offset, Edge.Top, _firstTitle);
            SpringLayout.SetConstraint(Edge.Top, HeaderLabel, 0, Edge.Top, this);
        }
    }
}
