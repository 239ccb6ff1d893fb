/*
 * A numeric up/down widget with a label showing the value on the left and increase and decrease
 * buttons stacked on the right. Pressing a button starts the Scroller in that direction and turns
 * on animation. On each scene preparation the scroller is updated and may report a step, which
 * adds or subtracts one. Releasing the button, or reaching a bound, stops the scrolling. Values
 * outside the min/max range are rejected, and each button is disabled once its bound is reached.
 * Scroller steps raise ValueChanged, but assigning Value does not.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Label;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Picker;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.Label;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.MomentQuest.GraphicControls.ControlPanel {
	[Serializable]
	public class Picker : Widget, INumberPicker {
		public Picker(string skinId, IGraphicControlRenderer renderer, IGraphicControlLayerFactory layerFactory,
			ISimpleButton increaseButton, 
			ISimpleButton decreaseButton, 
			ILabel textLabel) : base (skinId, renderer, layerFactory) {
			_increaseButton = Guard.ArgumentNotNull (increaseButton, "increaseButton");
			_increaseButton.MouseDown += increaseButton_MouseDown;
			_increaseButton.MouseUp += increaseButton_MouseUp;
			Controls.Add (_increaseButton);
			_decreaseButton = Guard.ArgumentNotNull (decreaseButton, "decreaseButton");
			_decreaseButton.MouseDown += decreaseButton_MouseDown;
			_decreaseButton.MouseUp += decreaseButton_MouseUp;
			Controls.Add (_decreaseButton);
			_textLabel = Guard.ArgumentNotNull (textLabel, "textLabel");
			_textLabel.IsEnabled = false;
			// The field starts at 0, which lies inside the default full int range, so the label
			// shows "0" until a value is set.
			_textLabel.Text = _value.ToString ();
			_textLabel.SkinApplied += textLabel_SkinApplied;
			Controls.Add (_textLabel);
			_layout = new SpringLayout ();
			Layout = _layout;
			setControlConstraints ();
			_scroller = new Scroller ();
			// The scroller reports steps with true meaning increase and false meaning decrease.
			_scroller.IncreaseOrDecreaseCurrentValue += scroller_IncreaseOrDecreaseCurrentValue;
		}

		public Color EnableLabelColor { get; set; }
		public Color DisableLabelColor { get; set; }

		protected override void ProcessPrepareScene () {
			// The scroller is advanced before the base prepares the scene, so a step taken this
			// frame is included in it.
			_scroller.UpdateScrollingAccumulatorAndSpeed ();
			base.ProcessPrepareScene ();
		}

		public event EventHandler ValueChanged;

		public int Value {
			get { return _value;  }
			// Passes false, so assignments are range-checked and shown but raise no ValueChanged.
			set { setValue (value, false); }
		}

		/// <summary>
		/// Only stores the bounds: the current value and button states are left alone until the
		/// next accepted setValue. For example, with value 0, calling this with 5 and 10 keeps 0 on
		/// screen.
		/// </summary>
		public void SetMinMaxConstraints (int minValue, int maxValue) {
			_minValue = minValue;
			_maxValue = maxValue;
		}

		protected override void OnEnabledChanged() {
			base.OnEnabledChanged();
			updateTextLabelColor();
		}

		private void scroller_IncreaseOrDecreaseCurrentValue (object sender, DataEventArgs<bool> e) {
			if (e.Data) {
				setValue (Value + 1);
				return;
			}
			setValue (Value - 1);
		}

		private void increaseButton_MouseUp (object sender, MouseEventArgs e) {
			stopScrolling ();
		}

		private void stopScrolling () {
			_scroller.StopScrolling ();
			IsAnimationActive = false;
		}

		private void increaseButton_MouseDown (object sender, MouseEventArgs e) {
			_scroller.StartScrolling (true);
			IsAnimationActive = true;
		}

		private void decreaseButton_MouseUp (object sender, MouseEventArgs e) {
			stopScrolling ();
		}

		private void decreaseButton_MouseDown (object sender, MouseEventArgs e) {
			_scroller.StartScrolling (false);
			IsAnimationActive = true;
		}

		/// <summary>
		/// Example with min 0 and max 10: value 9 plus one gives 10, which is accepted, stops
		/// scrolling and disables increase; a later 11 is logged and dropped.
		/// </summary>
		private void setValue (int newValue, bool sendEvent = true) {
			if (newValue < _minValue || newValue > _maxValue) {
				Log.Debug ("[Picker] argument is out of range.");
				return;
			}
			// Out-of-range values have already returned, so this matches only a value equal to a
			// bound.
			if (newValue >= _maxValue || newValue <= _minValue) {
				stopScrolling ();
			}
			_value = newValue;
			_textLabel.Text = _value.ToString ();
			setButtonEnable ();
			if (sendEvent) {
				onValueChanged ();
			}
			// Requests a new layout after the label text has changed.
			InvalidateLayout ();
		}

		private void setButtonEnable () {
			_increaseButton.IsEnabled = _value < _maxValue;
			_decreaseButton.IsEnabled = _value > _minValue;
		}
		
		private void setControlConstraints () {
			// Increase is pinned top-right and decrease bottom-right. The label spans the full
			// height from the left edge up to the increase button's left edge.
			_layout.SetConstraint (Edge.Right, _increaseButton, 0, Edge.Right, this);
			_layout.SetConstraint (Edge.Top, _increaseButton, 0, Edge.Top, this);
			_layout.SetConstraint (Edge.Right, _decreaseButton, 0, Edge.Right, this);
			_layout.SetConstraint (Edge.Bottom, _decreaseButton, 0, Edge.Bottom, this);
			//text label
			_layout.SetConstraint (Edge.Left, _textLabel, 0, Edge.Left, this);
			_layout.SetConstraint (Edge.Top, _textLabel, 0, Edge.Top, this);
			_layout.SetConstraint (Edge.Bottom, _textLabel, 0, Edge.Bottom, this);
			_layout.SetConstraint (Edge.Right, _textLabel, 0, Edge.Left, _increaseButton);
		}

		private void onValueChanged () {
			ValueChanged.Call (this);
		}
		private void textLabel_SkinApplied (object sender, EventArgs e) {
			updateTextLabelColor ();
		}
		
		private void updateTextLabelColor () {
			// The disabled colour is the default, and the enabled colour replaces it only while
			// the widget is enabled.
			var color = DisableLabelColor;
			if (IsEnabled) {
				color = EnableLabelColor;
			}
			// Builds a new LabelStyle from the label's current style, changes only the font colour
			// and assigns it back.
			ILabelStyle textLabelStyle = new LabelStyle(_textLabel.Style);
			textLabelStyle.FontParams.Color = color;
			_textLabel.Style = textLabelStyle;
		}
		
		/// <summary>
		/// The bounds default to the full int range, so nothing is constrained until
		/// SetMinMaxConstraints is called.
		/// </summary>
		private int _minValue = Int32.MinValue;
		private int _maxValue = Int32.MaxValue;
		private readonly ISimpleButton _increaseButton;
		private readonly ISimpleButton _decreaseButton;
		private readonly SpringLayout _layout;
		private readonly ILabel _textLabel;
		private int _value;
		private readonly Scroller _scroller;
	}
}
