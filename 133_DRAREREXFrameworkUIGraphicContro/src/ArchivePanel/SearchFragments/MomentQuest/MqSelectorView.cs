/*
 * Builds the query-selection panel of the moment-quest search: a toggle with a clickable caption,
 * a combobox of saved queries, a save button and a criteria view, all placed by one SpringLayout.
 * ElementsVisibilityChanged and SaveQueryTemplateRequested hold no delegates of their own; they
 * attach handlers straight to the toggle's CheckedChanged and the button's Click. Height changes
 * of the criteria view are relayed as PrefferedHeightChanged, and PrefferedHeight is read from the
 * criteria view's bottom edge, so a scrolling host can size itself to fit. The constructor must
 * create every child before the layout constraints refer to them.
 */
using System;
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ArchivePanel.SearchFragments.MomentQuest;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.CompositeBackgroundButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ToggleButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Combobox;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Container;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Label;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Textbox;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.UI.GraphicControls.ArchivePanel.SearchFragments.MomentQuest
{
    public sealed class MqSelectorView : Widget.Widget, IMqSelectorView
    {
        /// <summary>
        /// Adding or removing a handler here changes the toggle's own invocation list; this view
        /// keeps no copy of it.
        /// </summary>
        public event EventHandler ElementsVisibilityChanged
        {
            add
            {
                _hideVideoChannelElementsCheckBox.CheckedChanged += value;
            }
            remove
            {
                _hideVideoChannelElementsCheckBox.CheckedChanged -= value;
            }
        }

        public ICriteriaView CriteriaView { get; private set; }

        public event EventHandler SaveQueryTemplateRequested
        {
            add
            {
                _saveButton.Click += value;
            }
            remove
            {
                _saveButton.Click -= value;
            }
        }

        /// <summary>
        /// Reads and writes the button's own state, so the enabled flag lives only on the button.
        /// </summary>
        public bool IsSaveButtonEnabled
        {
            get
            {
                return _saveButton.IsEnabled;
            }
            set
            {
                _saveButton.IsEnabled = value;
            }
        }

        public const string TIME_INTERVAL_LABEL_SKIN_ID = "{0EDB2FC2-94CF-4772-9EEE-2E1495378351}";
        /// <summary>
        /// Gap in pixels used for most spacing in setControlConstraints and added below the
        /// criteria view in PrefferedHeight.
        /// </summary>
        private const int OFFSET_FROM_PANEL_EDGE = 11;

        private readonly IGraphicControlsFactory _controlsFactory;
        /// <summary>
        /// Toggled on means hide; VideoChannelElementsVisibility reports the inverse.
        /// </summary>
        private readonly IToggleButton _hideVideoChannelElementsCheckBox;
        private ICombobox _queriesView;
        private readonly ILabel _labelForCheckBox;
        private readonly ICompositeBackgroundButton _saveButton;

        private SpringLayout _layout;

        #region constructor & dispose

        /// <summary>
        /// Children are created and added to Controls first, with the criteria view last, because
        /// setControlConstraints references all five and CriteriaView is still null until
        /// createCriteriaView runs.
        /// </summary>
        public MqSelectorView(
            string skinId,
            IGraphicControlsFactory controlsFactory) :
            base(skinId, controlsFactory.CreateGraphicControlRenderer(), controlsFactory.LayerFactory)
        {
            _controlsFactory = controlsFactory;

            _hideVideoChannelElementsCheckBox = _controlsFactory.CreateDefaultCheckBox();
            _hideVideoChannelElementsCheckBox.IsToggleOn = false;
            _hideVideoChannelElementsCheckBox.AutoSize = true;
            Controls.Add(_hideVideoChannelElementsCheckBox);

            createQueriesView();

            _labelForCheckBox = _controlsFactory.CreateLabel(TIME_INTERVAL_LABEL_SKIN_ID);
            _labelForCheckBox.Text = StringResources.ArchiveFragmentsSearch_HideVideoChannelElements;
            // The handler is declared with MouseEventArgs; this compiles because method-group
            // conversion allows contravariant parameters, so ChainedMouseEventArgs derives from
            // MouseEventArgs.
            _labelForCheckBox.MouseClick += new EventHandler<ChainedMouseEventArgs>(labelForCheckBox_MouseClick);
            Controls.Add(_labelForCheckBox);

            _saveButton = _controlsFactory.CreateCompositeBackgroundButton("{8A22BB3A-3F58-4439-9480-716630FE5DEA}");
            _saveButton.Text = StringResources.Global_Save;
            Controls.Add(_saveButton);

            createCriteriaView();
            
            setControlConstraints();
            onPrefferedHeightChanged();
        }

        public override void Dispose()
        {
            // A fresh delegate over the same method compares equal to the one added in
            // createCriteriaView, so this removes that subscription and the child stops calling
            // back into this view.
            CriteriaView.HeightChanged -= new EventHandler(criteriaView_HeightChanged);

            base.Dispose();
        }

        #endregion constructor & dispose

        #region public methods & properties

        public bool VideoChannelElementsVisibility
        {
            get
            {
                // Inverted: a toggled-on box hides the elements, so this returns false.
                return !_hideVideoChannelElementsCheckBox.IsToggleOn;
            }
        }

        public ICombobox QuerySelector
        {
            get
            {
                return _queriesView;
            }
        }

        #endregion public methods

        #region IScrollableContent Members

        public event EventHandler PrefferedHeightChanged;

        public int PrefferedHeight
        {
            get
            {
                // Example: a criteria view whose bottom edge is at y 300 gives 311, the same
                // 11-pixel margin the bottom constraint leaves.
                return CriteriaView.Bounds.Bottom + OFFSET_FROM_PANEL_EDGE;
            }
        }

        #endregion

        #region private methods

        private void createCriteriaView()
        {
            CriteriaView = _controlsFactory.CreateCriteriaView(string.Empty);
            CriteriaView.HeightChanged += new EventHandler(criteriaView_HeightChanged);
            Controls.Add(CriteriaView);
        }

        private void createQueriesView()
        {
            _queriesView = _controlsFactory.CreateCombobox();
            // Width starts at 0; the left and right edges are both constrained in
            // setControlConstraints, so only the 26-pixel height comes from here.
            _queriesView.Size = new Size(0, 26);

            _queriesView.IsItemRemovable = true;

            Controls.Add(_queriesView);
        }

        private void setControlConstraints()
        {
            _layout = new SpringLayout();
            // The toggle sits 11 pixels in from the top-left corner; its caption follows 11 pixels
            // to its right, centred on it vertically.
            _layout.SetConstraint(Edge.Top, _hideVideoChannelElementsCheckBox, OFFSET_FROM_PANEL_EDGE, Edge.Top, this);
            _layout.SetConstraint(Edge.Left, _hideVideoChannelElementsCheckBox, OFFSET_FROM_PANEL_EDGE, Edge.Left, this);
            _layout.SetConstraint(Edge.Left, _labelForCheckBox, OFFSET_FROM_PANEL_EDGE, Edge.Right, _hideVideoChannelElementsCheckBox);
            _layout.SetConstraint(Edge.VerticalCenter, _labelForCheckBox, 0, Edge.VerticalCenter, _hideVideoChannelElementsCheckBox);

            // The combobox stretches from the left margin to 11 pixels short of the save button,
            // so it takes whatever width the button leaves.
            _layout.SetConstraint(Edge.Left, _queriesView, OFFSET_FROM_PANEL_EDGE, Edge.Left, this);
            _layout.SetConstraint(Edge.Right, _queriesView, -OFFSET_FROM_PANEL_EDGE, Edge.Left, _saveButton);

            _layout.SetConstraint(Edge.Top, _queriesView, OFFSET_FROM_PANEL_EDGE, Edge.Bottom, _hideVideoChannelElementsCheckBox);
            
            // The save button is flush with the right edge, on the same row as the combobox, both
            // 11 pixels below the toggle.
            _layout.SetConstraint(Edge.Right, _saveButton, 0, Edge.Right, this);
            _layout.SetConstraint(Edge.Top, _saveButton, OFFSET_FROM_PANEL_EDGE, Edge.Bottom, _hideVideoChannelElementsCheckBox);

            // The criteria view fills the rest: from 11 below the combobox to 11 above the panel
            // bottom, inset 2 on the left, flush on the right.
            _layout.SetConstraint(Edge.Top, CriteriaView, OFFSET_FROM_PANEL_EDGE, Edge.Bottom, _queriesView);
            _layout.SetConstraint(Edge.Bottom, CriteriaView, -OFFSET_FROM_PANEL_EDGE, Edge.Bottom, this);

            _layout.SetConstraint(Edge.Left, CriteriaView, 2, Edge.Left, this);
            _layout.SetConstraint(Edge.Right, CriteriaView, 0, Edge.Right, this);

            Layout = _layout;
        }

        private void onPrefferedHeightChanged()
        {
            // The null check is needed because raising an event with no handlers would throw
            // NullReferenceException.
            if (PrefferedHeightChanged != null)
            {
                PrefferedHeightChanged(this, EventArgs.Empty);
            }
        }

        #endregion private methods

        #region event handlers

        private void criteriaView_HeightChanged(object sender, EventArgs e)
        {
            // Any height change of the criteria view moves its bottom edge, and PrefferedHeight is
            // derived from that edge.
            onPrefferedHeightChanged();
        }

        private void labelForCheckBox_MouseClick(object sender, global::System.Windows.Forms.MouseEventArgs e)
        {
            // Only left clicks flip the toggle, so the caption acts as part of the check box.
            if (e.Button == global::System.Windows.Forms.MouseButtons.Left)
            {
                _hideVideoChannelElementsCheckBox.IsToggleOn = !_hideVideoChannelElementsCheckBox.IsToggleOn;
            }
        }

        #endregion event handlers
    }
}
