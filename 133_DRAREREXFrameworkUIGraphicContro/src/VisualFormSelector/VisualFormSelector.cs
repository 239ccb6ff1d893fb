/*
 * A widget showing a header label above a toggle-button group, with one button per entry of a
 * key-to-text dictionary; the selected key is exposed as SelectedItem. The constructor creates
 * both children under a SpringLayout, and ArrangePanelControls sets their constraints each time a
 * skin is applied. updateSize stretches the widget to the parent's width and to the children's
 * total height whenever visibility or the group's maximum height changes. Selection changes in the
 * group are re-raised as SelectedItemChanged, with this selector as sender.
 */
using System.Collections.Generic;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ToggleButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Groups;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Label;
using System;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.VisualFormSelector
{
	using Contracts.GraphicControls;
	using DRAREREX.Framework.UI.Contracts.GraphicControls.VisualFormSelector;
	using Utility;
    using UI.GraphicControls.Widget;

	/// <summary>
	/// Empty visual form selector.
	/// </summary>
	public class VisualFormSelector : Widget, IVisualFormSelector
	{	
		#region Skins

		/// <summary>
		/// Toggle button skin id.
		/// </summary>
		public const string TOGGLE_BUTTON_SKIN_ID = "{9eb325f6-2d64-4350-9a21-6d2cf16d39f3}";
		/// <summary>
		/// Header skin id.
		/// </summary>
		public const string HEADER_SKIN_ID = "{2a2a4305-ce4d-4321-b10f-a38c2bf814d8}";
		/// <summary>
		/// Toggle button group skin id.
		/// </summary>
		public const string TOGGLE_BUTTON_GROUP_SKIN_ID = "{5d284e8c-08f3-4fc4-8f5e-a2ebf64461d9}";

        #endregion

        #region Variables

        /// <summary>
        /// The header label; its text comes from the constructor's name argument.
        /// </summary>
        private ILabel _header;

		/// <summary>
		/// Panel of ToggleButton collection.
		/// </summary>
		protected IToggleButtonGroup ItemCollection;

        #endregion

        #region Properties

        /// <summary>
		/// Gets SpringLayout of contentPanel.
		/// </summary>
		protected SpringLayout ContentPanelLayout { get; private set; }

		/// <summary>
		/// Gets the control factory.
		/// </summary>
		protected IUIControlsFactory ControlsFactory { get; private set; }

		/// <summary>
		/// Gets or sets margin between controls.
		/// </summary>
		public int ControlMargin { get; set; }

	    /// <summary>
	    /// Event is raised when slected button has changed.
	    /// </summary>
	    public event EventHandler SelectedItemChanged;

	    /// <summary>
	    /// Gets or sets selected item.
	    /// </summary>
	    public string SelectedItem
	    {
	        get
	        {
	            // AddVisualDescription sets each button's tag to a dictionary key, so a string
	            // comes back; a non-string tag gives null.
	            return ItemCollection.SelectedTag as string;
	        }
            set
	        {
	            ItemCollection.SelectedTag = value;
	        }
	    }

		#endregion

		#region Construct

		/// <summary>
		/// Initializes a new instance of the <see cref="VisualFormSelector"/> class.
		/// </summary>
		public VisualFormSelector(string skinId, IUIControlsFactory controlsFactory, IGraphicControlRenderer renderer, string name)
            : base(skinId, renderer, controlsFactory.LayerFactory)
		{
			// This must be set before initializeControls, which creates the children through the
			// factory; _header exists only after that call, so the Text assignment comes last.
			ControlsFactory = controlsFactory;
			initializeControls();
            _header.Text = name;
		}

		#endregion

		#region Overrides GraphicControl

		/// <summary>
		/// Raises the Applied Skin event.
		/// </summary>
		protected override void OnSkinApplied()
		{
			// Constraints depend on Padding and ControlMargin, so they are reapplied on every skin
			// application, before the base handling runs.
			ArrangePanelControls();
			base.OnSkinApplied();
		}

		/// <summary>
		/// Raises the <see cref="IControl.VisibleChanged"/> event.
		/// </summary>
		protected override void OnVisibleChanged()
		{
			base.OnVisibleChanged();
			// The size is recomputed after the base handling, so a hidden selector collapses to
			// zero height.
			updateSize();
		}

        #endregion

        #region Protected Methods

        /// <summary>
        /// Update size.
        /// </summary>
        private void updateSize()
        {
            // With no parent, or a parent of empty size, the current size is kept.
            if (Parent == null || Parent.Size.IsEmpty)
                return;

            // A header of 20, a margin of 5, a group of 60 and vertical padding of 10 give 95; a
            // hidden selector gets 0.
            int height = IsVisible ? GetControlsHeight() + Padding.Vertical : 0;
            Size = new global::System.Drawing.Size(Parent.Width, height);
        }

		/// <summary>
		/// Gets height of the controls.
		/// </summary>
		/// <returns></returns>
		protected virtual int GetControlsHeight()
		{
            // This mirrors the vertical chain in ArrangePanelControls (header, margin, group), so
            // an override of one should stay consistent with the other.
            return _header.Height + ControlMargin + ItemCollection.Height;
		}

		/// <summary>
		/// Sets constraint for toggle buttons.
		/// </summary>
		protected virtual void ArrangePanelControls()
		{

            // The header spans the padded inner width, with its top at the top padding.
            ContentPanelLayout.SetConstraint(
                Edge.Top,
                _header,
                Padding.Top,
                Edge.Top,
                this);
            ContentPanelLayout.SetConstraint(
                Edge.Left,
                _header,
                Padding.Left,
                Edge.Left,
                this);
            ContentPanelLayout.SetConstraint(
                Edge.Right,
                _header,
                -Padding.Right,
                Edge.Right,
                this);

            // The group sits ControlMargin below the header and is indented 2*Padding.Left past
            // the header's left edge, which puts it 3*Padding.Left from the selector's own left
            // edge; its right edge is aligned with the header's.
            ContentPanelLayout.SetConstraint(
                Edge.Top,
                ItemCollection,
                ControlMargin,
                Edge.Bottom,
                _header);
            ContentPanelLayout.SetConstraint(
                Edge.Left,
                ItemCollection,
                2*Padding.Left,
                Edge.Left,
                _header);
            ContentPanelLayout.SetConstraint(
                Edge.Right,
                ItemCollection,
                0,
                Edge.Right,
                _header);

		}
        #endregion

        #region Private Methods

        private void initializeControls()
        {
            ContentPanelLayout = new SpringLayout();
            // Assigning the layout lets the constraints set in ArrangePanelControls position the
            // children.
            Layout = ContentPanelLayout;

            _header = ControlsFactory.CreateLabel(HEADER_SKIN_ID, true);
            
            ItemCollection = ControlsFactory.CreateToggleButtonGroup(TOGGLE_BUTTON_GROUP_SKIN_ID);
            // A change in the group's maximum height resizes the selector; selection changes are
            // forwarded.
            ItemCollection.MaxHeightChanged += itemCollection_MaxHeigthChanged;
            ItemCollection.SelectedTagChanged += itemCollection_SelectedTagChanged;

            Controls.Add(_header);
            Controls.Add(ItemCollection);
        }

        private void itemCollection_SelectedTagChanged(object sender, DataEventArgs<object> e)
        {
            // The group's event data is not passed on; handlers can read SelectedItem instead.
            CallHelper.Call(SelectedItemChanged, this);
        }

        private void itemCollection_MaxHeigthChanged(object sender, EventArgs eventArgs)
        {
            updateSize();
        }

        public void AddVisualDescription(IDictionary<string, string> description, string selected)
        {
            // Existing buttons are removed first, so each call replaces the list rather than
            // appending to it.
            ItemCollection.Clear();

            // Buttons follow the dictionary's enumeration order: the key becomes the Tag that
            // SelectedItem reads, and the value becomes the caption.
            foreach (var elem in description)
            {
                var toggleButton = ControlsFactory.CreateLayerToggleButton(TOGGLE_BUTTON_SKIN_ID);
                toggleButton.IsVisible = true;
                toggleButton.Tag = elem.Key;
                toggleButton.Text = elem.Value;
                toggleButton.AutoSize = true;
                // Only a button whose key equals selected starts toggled on; if no key matches, no
                // button is on.
                toggleButton.IsToggleOn = elem.Key == selected;

                ItemCollection.AddControl(toggleButton);
            }
        }
        #endregion
    }
}
