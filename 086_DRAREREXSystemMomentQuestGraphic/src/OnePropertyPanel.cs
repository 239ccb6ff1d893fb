/*
 * Adds a number picker to the parameter view, pinned to the right edge and vertically centred, and
 * enabled only while the parameter is active. Picker changes are forwarded as PropertyChanged
 * carrying the new integer value. SetPropertyValue writes the value with forwarding suppressed, so
 * updates pushed in from outside are not echoed back as events. After each skin application the
 * picker is resized to PickerSize.
 */
using System;
using System.Drawing;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ToggleButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Picker;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.Utility;
using DRAREREX.System.MomentQuest.Contract.Control.Parameters;

namespace DRAREREX.System.MomentQuest.GraphicControls.ControlPanel {
	[Serializable]
	public class OnePropertyPanel : BaseParameterView, IOnePropertyPanel {
		public OnePropertyPanel (string skinId, IGraphicControlRenderer renderer, IGraphicControlLayerFactory layerFactory, 
			IToggleButton activatedButton, INumberPicker valueControl, IToggleButton visibleButton) 
			: base(skinId, renderer, layerFactory, activatedButton, visibleButton) {
			// The base constructor has already created SpringLayout, so the picker can be
			// constrained here.
			inizializeValueByControl (valueControl);
			setControlsConstraints ();
		}
		public event DataEventHandler<int> PropertyChanged;
		public Size PickerSize { get; set; }

		public void SetPropertyValue (int propertyValue) {
			// The flag is set only for the assignment, so any ValueChanged the picker raises
			// inside its setter is ignored.
			_suppressPropertyChanged = true;
			_valueControl.Value = propertyValue;
			_suppressPropertyChanged = false;
		}

		protected override void OnSkinApplied () {
			base.OnSkinApplied ();
			// Runs after the base skin step, so PickerSize wins over whatever size the skin gave
			// the picker.
			_valueControl.Size = PickerSize;
		}

		protected override void SetEnableToValueControls () {
			base.SetEnableToValueControls ();

			_valueControl.IsEnabled = IsActive;
		}

		private void inizializeValueByControl (INumberPicker valueControl) {
			_valueControl = Guard.ArgumentNotNull (valueControl, "valueControl");
			_valueControl.ValueChanged += valueControl_ValueChanged;
			Controls.Add (_valueControl);
		}

		private void setControlsConstraints () {
			setValueControlConstraints ();
		}
		private void setValueControlConstraints () {
			SpringLayout.RemoveLayoutControl (_valueControl);
			SpringLayout.SetConstraint (Edge.Right, _valueControl, 0, Edge.Right, this);
			SpringLayout.SetConstraint (Edge.VerticalCenter, _valueControl, 0, Edge.VerticalCenter, this);
		}

		private void valueControl_ValueChanged (object sender, EventArgs e) {
			if (_suppressPropertyChanged) {
				return;
			}
			onValueChanged ();
		}

		private void onValueChanged () {
			PropertyChanged.Call (this, _valueControl.Value);
		}

		private INumberPicker _valueControl;
		private bool _suppressPropertyChanged;
	}
}
