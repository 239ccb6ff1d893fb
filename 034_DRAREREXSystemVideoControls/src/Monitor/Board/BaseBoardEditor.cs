/*
 * Builds a board editor with a template-name combobox, a hide-panel toggle, and Apply/Cancel
 * buttons, and lays them out with spring layouts. The name fields sit in a container inside a
 * scroll panel, and the buttons are pinned below it. The constructor creates the shared controls,
 * then calls the virtual ParametersCreate and then SetConstraints, so the panel and container
 * exist before any constraint refers to them. Combobox selection and removal are re-raised as
 * string events with the editor as sender. An Apply click raises ApplyRequested and then runs the
 * ApplyCompletedActions hook.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ToggleButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Combobox;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ControlToolbar;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Label;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ImageBox;
using DRAREREX.System.Video.Contracts.Controls.Monitor.Board;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.CompositeBackgroundButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.LayoutManager;

namespace DRAREREX.System.Video.Controls.Monitor.Board
{
    public class BaseBoardEditor : BaseBoard, IBaseBoardEditor
    {
        public const string NAME_DESCRIPTION_SKIN_ID = "{F5D2F6A0-55F7-49AB-B900-B41E43B0C6F7}";
        public const string OPTION_DESCRIPTION_SKIN_ID = "{29FC9467-D809-424A-BF01-DA10D222CB99}";
        public const string TOP_SPAN_SKIN_ID = "{25E23DE8-55EE-43C3-B52F-C7D1F8CF98D8}";
        public const string BOTTOM_SPAN_SKIN_ID = "{2FB4514E-71D3-41A3-9CE3-A068078E1E0B}";
        public const string SCROLL_PANEL_SKIN_ID = "{D20C44B8-3EFC-4208-8243-BF0377228136}";
        public const string CHECKBOX_SKIN_ID = "{FC868DB7-3E07-4822-832B-6E8ACC9BC809}";
        /// <summary>
        /// Returned through MinimalSizeToShowButtons, so the buttons need at least 260 by 210.
        /// </summary>
        private readonly Size MIN_SIZE_FOR_BUTTON_VISIBILITY = new Size(260, 210);

        protected readonly IImageBox ApplyButtonSpanImage;
        protected readonly ILabel NameDescription;
        protected readonly ICombobox NameCombobox;
        /// <summary>
        /// Stays null until ParametersCreate runs; ScrollToBottom, SetConstraints and
        /// updateCustomParamsSize all use it.
        /// </summary>
        private IScrollPanel _customParametersPanel;
        protected readonly ICompositeBackgroundButton ApplyButton;
        protected readonly ICompositeBackgroundButton CancelButton;
        protected readonly IUIControlsFactory ControlsFactory;
        protected readonly IToggleButton HidePanelCheckBox;
        /// <summary>
        /// Starts at 0 until a derived class sets CustomParamsMinimalHeight, and is used as the
        /// height of the scroll panel's content.
        /// </summary>
        private int _customParamsMinimalHeight;
        private IWidget _customParametersContainer;
        private SpringLayout _customParametersLayout;

        public string BoardName
        {
            get { return NameCombobox.Text; }
            set { NameCombobox.Text = value; }
        }

        public bool HidePanel
        {
            get { return HidePanelCheckBox.IsToggleOn; }
            set { HidePanelCheckBox.IsToggleOn = value; }
        }

        /// <summary>
        /// Handlers are attached directly to the combobox's TextChanged, so they get whatever
        /// sender the combobox passes, not this editor.
        /// </summary>
        public event EventHandler BoardNameChanged
        {
            add { NameCombobox.TextChanged += value; }
            remove { NameCombobox.TextChanged -= value; }
        }

        /// <summary>
        /// Raised only from the Apply click handler, through onApplyRequested.
        /// </summary>
        public event EventHandler ApplyRequested;

        /// <summary>
        /// Cancel has no handler in this class; subscribers are attached straight to the button's
        /// Click.
        /// </summary>
        public event EventHandler CancelRequested
        {
            add { CancelButton.Click += value; }
            remove { CancelButton.Click -= value; }
        }

        public event DataEventHandler<string> TemplateSelected;
        public event DataEventHandler<string> TemplateRemoveRequested;

        public override bool AllowClose
        {
            get { return true; }
        }

        public override Size MinimalSizeToShowButtons
        {
            get
            {
                return MIN_SIZE_FOR_BUTTON_VISIBILITY;
            }
        }

        /// <summary>
        /// Setting the height re-sizes the content at once. For example, a value of 300 with a
        /// panel 400 wide gives a ControlSize of 400 by 300.
        /// </summary>
        protected int CustomParamsMinimalHeight
        {
            get { return _customParamsMinimalHeight; }
            set
            {
                _customParamsMinimalHeight = value;
                updateCustomParamsSize();
            }
        }

        protected IWidget CustomParamsContainer { get { return _customParametersContainer; } }
        protected SpringLayout CustomParamsLayout { get { return _customParametersLayout; } }

        /// <summary>
        /// The order matters: SpringLayout is assigned before SetConstraints uses it, and
        /// ParametersCreate runs before SetConstraints refers to the panel.
        /// </summary>
        public BaseBoardEditor(IGraphicControlRenderer renderer, IUIControlsFactory controlsFactory) : base(renderer,controlsFactory)
        {
            ControlsFactory = controlsFactory;
            ApplyButtonSpanImage = controlsFactory.CreateImageBox(TOP_SPAN_SKIN_ID);
            // Width 0 because the left and right constraints stretch it; only the 3-pixel height
            // is fixed.
            ApplyButtonSpanImage.Size = new Size(0, 3);
            Controls.Add(ApplyButtonSpanImage);

            NameDescription = ControlsFactory.CreateLabel(NAME_DESCRIPTION_SKIN_ID);
            NameDescription.Text = StringResources.BaseBoardEditor_Name;

            NameCombobox = controlsFactory.CreateCombobox();
            // Width comes from the left and right constraints set in SetConstraints; only the
            // 26-pixel height is fixed.
            NameCombobox.Size = new Size(0, 26);
            // Lets items be removed from the list, which raises RemoveRequested and, through it,
            // TemplateRemoveRequested.
            NameCombobox.IsItemRemovable = true;
            NameCombobox.RemoveRequested += nameCombobox_RemoveRequested;
            NameCombobox.ItemSelected += nameCombobox_ItemSelected;

            HidePanelCheckBox = controlsFactory.CreateLayerToggleButton(CHECKBOX_SKIN_ID);
            HidePanelCheckBox.Text = StringResources.BaseBoardEditor_HidePanel;
            HidePanelCheckBox.AutoSize = true;

            // Apply and Cancel use the same skin identifier, so they look alike apart from their
            // text.
            ApplyButton = controlsFactory.CreateCompositeBackgroundButton("{26C0C772-74E9-4C00-8225-E633316D1892}");
            ApplyButton.Text = StringResources.Global_Apply;
            ApplyButton.Click += applyButton_Click;
            Controls.Add(ApplyButton);

            CancelButton = controlsFactory.CreateCompositeBackgroundButton("{26C0C772-74E9-4C00-8225-E633316D1892}");
            CancelButton.Text = StringResources.Global_Cancel;
            Controls.Add(CancelButton);

            // The same instance becomes both the active layout and the SpringLayout that
            // SetConstraints adds constraints to.
            Layout = SpringLayout = new SpringLayout();

            // As a virtual call from the constructor, an override runs before the derived class's
            // constructor body, so it can use only its arguments and state set by field
            // initializers.
            ParametersCreate(renderer,controlsFactory);
            SetConstraints();
        }

        /// <summary>
        /// Creates the scroll panel and inner container that SetConstraints and the size methods
        /// use. An override that does not call this base method leaves them null.
        /// </summary>
        protected virtual void ParametersCreate(IGraphicControlRenderer renderer, IUIControlsFactory controlsFactory)
        {
            _customParametersPanel = controlsFactory.CreateScrollPanelWithBar(SCROLL_PANEL_SKIN_ID);
            _customParametersPanel.IsMultipleColumnsSupported = false;
            _customParametersPanel.SizeChanged += customParametersPanel_SizeChanged;
            Controls.Add(_customParametersPanel);
            // The inner widget has its own SpringLayout, so the name label, combobox and toggle
            // scroll together inside the panel.
            _customParametersContainer = controlsFactory.CreateWidget(string.Empty);
            _customParametersContainer.Layout = _customParametersLayout = new SpringLayout();
            _customParametersPanel.Add(_customParametersContainer);

            CustomParamsContainer.Controls.Add(NameDescription);
            CustomParamsContainer.Controls.Add(NameCombobox);
            CustomParamsContainer.Controls.Add(HidePanelCheckBox);
        }

        protected void ScrollToBottom()
        {
            _customParametersPanel.ScrollToBottom();
        }

        /// <summary>
        /// Two layouts are set here. The outer one pins Cancel 6 pixels above the bottom edge,
        /// Apply 3 pixels left of Cancel, and the panel from the top edge down to Apply's top. The
        /// inner one places the fields.
        /// </summary>
        protected virtual void SetConstraints()
        {
            SpringLayout.SetConstraint(Edge.Bottom, CancelButton, -6, Edge.Bottom, this);
            SpringLayout.SetConstraint(Edge.Right, CancelButton, -5, Edge.Right, this);   

            SpringLayout.SetConstraint(Edge.Bottom, ApplyButton, -6, Edge.Bottom, this);
            SpringLayout.SetConstraint(Edge.Right, ApplyButton, -3, Edge.Left, CancelButton);

            // The span image ends at Apply's top, the same edge as the panel's bottom, so it lies
            // along the lower edge of the panel area.
            SpringLayout.SetConstraint(Edge.Bottom, ApplyButtonSpanImage, 0, Edge.Top, ApplyButton);
            SpringLayout.SetConstraint(Edge.Left, ApplyButtonSpanImage, 2, Edge.Left, this);
            SpringLayout.SetConstraint(Edge.Right, ApplyButtonSpanImage, -3, Edge.Right, this);


            SpringLayout.SetConstraint(Edge.Top, _customParametersPanel, 0, Edge.Top, this);
            SpringLayout.SetConstraint(Edge.Bottom, _customParametersPanel, 0, Edge.Top, ApplyButton);
            SpringLayout.SetConstraint(Edge.Left, _customParametersPanel, 0, Edge.Left, this);
            SpringLayout.SetConstraint(Edge.Right, _customParametersPanel, 0, Edge.Right, this);

            CustomParamsLayout.SetConstraint(Edge.Top, NameDescription, 10, Edge.Top, CustomParamsContainer);
            CustomParamsLayout.SetConstraint(Edge.Left, NameDescription, 10, Edge.Left, CustomParamsContainer);
            // The combobox is 4 pixels higher than the label (6 against 10), which lines up the
            // 26-pixel box with the text.
            CustomParamsLayout.SetConstraint(Edge.Top, NameCombobox, 6, Edge.Top, CustomParamsContainer);
            CustomParamsLayout.SetConstraint(Edge.Left, NameCombobox, 2, Edge.Right, NameDescription);
            CustomParamsLayout.SetConstraint(Edge.Right, NameCombobox, -20, Edge.Right, CustomParamsContainer);
            CustomParamsLayout.SetConstraint(Edge.Top, HidePanelCheckBox, 3, Edge.Bottom, NameCombobox);
            CustomParamsLayout.SetConstraint(Edge.Left, HidePanelCheckBox, 11, Edge.Left, CustomParamsContainer);
        }

        /// <summary>
        /// Empty hook called after the ApplyRequested handlers have run.
        /// </summary>
        protected virtual void ApplyCompletedActions()
        {
        }

        public void SetAvailableTemplates(IEnumerable<string> availableTemplates)
        {
            // Each template name is both key and value. A duplicate or null name throws from
            // ToDictionary, and so does a null sequence.
            var items = availableTemplates.ToDictionary(availableTemplate => (object)availableTemplate);
            NameCombobox.UpdateComboboxItems(items);
        }

        private void nameCombobox_ItemSelected(object sender, DataEventArgs<object> e)
        {
            // A non-string item gives null here, and null is raised as the template name.
            onTemplateSelected(e.Data as string);
        }

        private void nameCombobox_RemoveRequested(object sender, DataEventArgs<object> e)
        {
            onTemplateRemoveRequested(e.Data as string);
        }

        private void onTemplateRemoveRequested(String templateName)
        {
            // Re-raises the combobox request with this editor as sender; this class does not
            // remove the item itself.
            CallHelper.Call(TemplateRemoveRequested, this, templateName);
        }

        private void onTemplateSelected(String templateName)
        {
            CallHelper.Call(TemplateSelected, this, templateName);
        }

        private void customParametersPanel_SizeChanged(object sender, EventArgs e)
        {
            updateCustomParamsSize();
        }

        private void updateCustomParamsSize()
        {
            // Keeps the panel's current width but fixes the content height. Because every
            // SizeChanged calls this, a resize never changes the height away from
            // CustomParamsMinimalHeight.
            _customParametersPanel.ControlSize = new Size(_customParametersPanel.Width, _customParamsMinimalHeight);
        }

        private void applyButton_Click(object sender, EventArgs e)
        {
            // Subscribers handle the apply first, and only then does the derived class's
            // ApplyCompletedActions run.
            onApplyRequested();
            ApplyCompletedActions();
        }

        private void onApplyRequested()
        {
            CallHelper.Call(ApplyRequested, this);
        }
    }
}
