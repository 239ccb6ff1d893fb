/*
 * Pairs two toggle buttons, one that switches a parameter on and off and one that shows or hides
 * it, and places them with a spring layout. A click on the activation button flips the active flag
 * and forces visibility to match it. It then raises ParameterVisibilityChanged before
 * ActivatedChanged. The IsActive and IsParameterVisible setters only update state and button
 * toggles; in this class the events are raised only from the click handlers. Subclasses override
 * SetEnableToValueControls so their own controls are enabled only while the parameter is active.
 */
using System;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ToggleButton;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.Utility;
using DRAREREX.System.MomentQuest.Contract.Control.Parameters;

namespace DRAREREX.System.MomentQuest.GraphicControls.ControlPanel {
	[Serializable]
	public class BaseParameterView : Widget, IBaseParameterView {
		public BaseParameterView (string skinId, IGraphicControlRenderer renderer,
			IGraphicControlLayerFactory layerFactory, IToggleButton activatedButton, IToggleButton visibleButton)
			: base (skinId, renderer, layerFactory) {
			// The layout must exist before the buttons are initialized, because their constraint
			// methods write to it. The visibility button goes first because the activation button
			// is constrained against its right edge.
			SpringLayout = new SpringLayout ();
			Layout = SpringLayout;
			initializeVisibleButton (visibleButton);
			initializeActivatedButton (activatedButton);
		}

		public event EventHandler ActivatedChanged;
		public event EventHandler ParameterVisibilityChanged;

		public bool IsActive {
			get { return _isActive; }
			set { setActivated (value); }
		}

		public bool IsParameterVisible {
			get { return _isParameterVisible; }
			set { setParameterVisibility (value); }
		}

		/// <summary>
		/// Called from setActivated after every activity change. The base version leaves the
		/// visibility button usable only while the parameter is active, and overrides should call
		/// it.
		/// </summary>
		protected virtual void SetEnableToValueControls () {
			_visibleButton.IsEnabled = IsActive;
		}

		private void initializeVisibleButton (IToggleButton visibleButton) {
			_visibleButton = Guard.ArgumentNotNull (visibleButton, "visibleButton");
			Controls.Add (_visibleButton);
			_visibleButton.Click += visibleButton_Click;
			_visibleButton.SkinApplied += visibleButton_SkinApplied;
			setVisibleButtonConstraints ();
		}

		private void initializeActivatedButton (IToggleButton activatedButton) {
			_activatedButton = Guard.ArgumentNotNull (activatedButton, "activatedButton");
			Controls.Add (_activatedButton);
			_activatedButton.Click += activatedButton_Click;
			_activatedButton.SkinApplied += activatedButton_SkinApplied;
			setActivateButtonConstraints ();
		}

		private void setActivateButtonConstraints () {
			SpringLayout.RemoveLayoutControl (_activatedButton);
			// The activation button sits directly right of the visibility button, vertically
			// centred in the view, while the visibility button is pinned to the top-left corner.
			SpringLayout.SetConstraint (Edge.Left, _activatedButton, 0, Edge.Right, _visibleButton);
			SpringLayout.SetConstraint (Edge.VerticalCenter, _activatedButton, 0, Edge.VerticalCenter, this);
		}

		private void setVisibleButtonConstraints () {
			SpringLayout.RemoveLayoutControl (_visibleButton);
			SpringLayout.SetConstraint (Edge.Top, _visibleButton, 0, Edge.Top, this);
			SpringLayout.SetConstraint (Edge.Left, _visibleButton, 0, Edge.Left, this);
		}

		private void visibleButton_Click (object sender, EventArgs e) {
			setVisibilityWithNotification (!_isParameterVisible);
		}

		/// <summary>
		/// Activating shows the parameter and deactivating hides it. setActivated runs first, so
		/// enabled states are current and IsActive is already updated when both events fire.
		/// </summary>
		private void activatedButton_Click (object sender, EventArgs e) {
			setActivated (!_isActive);
			setVisibilityWithNotification (IsActive);
			onActivatedChanged ();
		}

		private void setParameterVisibility (bool isVisibility) {
			_isParameterVisible = isVisibility;
			// The toggle is inverted: a visible parameter shows the button toggled off.
			_visibleButton.IsToggleOn = !_isParameterVisible;
		}

		private void setActivated (bool isActivated) {
			_isActive = isActivated;
			_activatedButton.IsToggleOn = _isActive;
			SetEnableToValueControls ();
		}

		private void onActivatedChanged () {
			ActivatedChanged.Call (this);
		}

		private void onParameterVisibilityChanged () {
			ParameterVisibilityChanged.Call (this);
		}

		private void visibleButton_SkinApplied (object sender, EventArgs e) {
			// Each skin application resizes the button to its normal background image, so the
			// layout follows the skin's artwork.
			_visibleButton.Size = ResourceManager.GetResourceSize (_visibleButton.SimpleButtonStyle.NormalBackgroundImage);
		}

		private void activatedButton_SkinApplied (object sender, EventArgs e) {
			_activatedButton.Size = ResourceManager.GetResourceSize (_activatedButton.SimpleButtonStyle.NormalBackgroundImage);
		}

		private void setVisibilityWithNotification (bool visibility) {
			setParameterVisibility (visibility);
			onParameterVisibilityChanged ();
		}

		private IToggleButton _activatedButton;
		private IToggleButton _visibleButton;
		/// <summary>
		/// Protected so subclasses can add their own controls to the same spring layout.
		/// </summary>
		protected readonly SpringLayout SpringLayout;
		private bool _isActive;
		private bool _isParameterVisible;
	}
}
