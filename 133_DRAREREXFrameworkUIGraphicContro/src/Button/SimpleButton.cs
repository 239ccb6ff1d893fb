using System;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Label;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.Utility.Theme;
using DRAREREX.Framework.Utility;
using ButtonState = DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ButtonState;

namespace DRAREREX.Framework.UI.GraphicControls.Button
{
	/// <summary>
	/// Button drawn from its <see cref="ISimpleButtonStyle"/>: the background image, its alpha and
	/// the text label style follow the state (disabled, pressed, checked, hovered, normal). A left
	/// press and release over the button is a click, unless the button is disabled or read only.
	/// </summary>
	public class SimpleButton : Widget.Widget, ISimpleButton
	{
		private readonly ILabel _textLabel;
		private ISimpleButtonStyle _style;
		private ButtonState _state;

		public SimpleButton(string skinId, IGraphicControlsFactory factory, IGraphicControlRenderer renderer)
			: this(skinId, factory, renderer, string.Empty)
		{
		}

		public SimpleButton(string skinId, IGraphicControlsFactory factory, IGraphicControlRenderer renderer, string textSkinId)
			: base(skinId, renderer, factory.ArgumentNotNull(nameof(factory)).LayerFactory)
		{
			ControlsFactory = factory;
			_style = new SimpleButtonStyle();

			_textLabel = factory.CreateLabel(textSkinId);
			// The caption takes no mouse of its own (as the text labels of 133's Textbox, PickerControl and
			// MenuSlider): a press on it is the button's, and global mouse listeners see the button under the mouse.
			_textLabel.IsEnabled = false;
			Controls.Add(_textLabel);

			Layout = new SpringLayout();
			UpdateAppearance(false);
		}

		#region Properties

		/// <summary>
		/// The factory the button was built with, for derived buttons that add controls of their own.
		/// </summary>
		protected IGraphicControlsFactory ControlsFactory { get; }

		/// <summary>
		/// The label that shows <see cref="Text"/>.
		/// </summary>
		protected ILabel TextLabel
		{
			get { return _textLabel; }
		}

		public bool PreferLabelStyle { get; set; }

		public Guid Guid { get; set; }

		public bool IsCloseButton { get; set; }

		public bool IsReadOnly { get; set; }

		public bool IsHovered
		{
			get { return (State & ButtonState.Hovered) == ButtonState.Hovered; }
			set { setStateFlag(ButtonState.Hovered, value); }
		}

		public bool IsFocused
		{
			get { return (State & ButtonState.Focused) == ButtonState.Focused; }
			set { setStateFlag(ButtonState.Focused, value); }
		}

		public bool IsPressed
		{
			get { return (State & ButtonState.Pressed) == ButtonState.Pressed; }
		}

		public bool IsChecked
		{
			get { return (State & ButtonState.Checked) == ButtonState.Checked; }
		}

		public virtual string Text
		{
			get { return _textLabel.Text; }
			set { _textLabel.Text = value; }
		}

		/// <summary>
		/// Setting another state updates the appearance and raises <see cref="StateChanged"/>;
		/// setting the same state does nothing.
		/// </summary>
		public virtual ButtonState State
		{
			get { return _state; }
			set
			{
				if (_state == value)
					return;

				_state = value;
				OnButtonStateChanged();
			}
		}

		public RotateType TextRotateType
		{
			get { return _textLabel.RotateType; }
			set { _textLabel.RotateType = value; }
		}

		/// <summary>
		/// Keeps a copy of the assigned style, so later changes to the caller's object do not reach
		/// the button; assign the style again to apply them.
		/// </summary>
		public ISimpleButtonStyle SimpleButtonStyle
		{
			get { return _style; }
			set
			{
				_style = value == null ? null : new SimpleButtonStyle(value);
				SetConstraintsOnControl();
				UpdateAppearance();
			}
		}

		#endregion

		#region Events

		public event EventHandler Click;

		public event EventHandler StateChanged;

		public event EventHandler<ChainedMouseEventArgs> TextLabelMouseClick;

		#endregion

		#region Public Methods

		public void UpdateAppearance(bool invalidate = true)
		{
			UpdateBackground();
			updateLabelStyle();

			if (invalidate)
				Invalidate();
		}

		/// <summary>
		/// Colours the text as it is now; the next state change takes the colour of that state's
		/// label style again.
		/// </summary>
		public void SetLabelColor(Color color)
		{
			var labelStyle = _textLabel.Style?.Clone();
			if (labelStyle?.FontParams == null)
				return;

			labelStyle.FontParams = new ThemeColoredFont(labelStyle.FontParams.Font, color);
			_textLabel.Style = labelStyle;
		}

		/// <summary>
		/// A toggle button is switched through <see cref="IToggleButton.IsToggleOn"/>, so that its
		/// CheckedChanged is raised; other buttons only take or drop the checked state.
		/// </summary>
		public void SetCheck(bool check)
		{
			if (this is Contracts.GraphicControls.Button.ToggleButton.IToggleButton toggleButton)
				toggleButton.IsToggleOn = check;
			else
				setStateFlag(ButtonState.Checked, check);
		}

		public void PerformClick()
		{
			if (canClick())
				OnClick();
		}

		#endregion

		#region Overridden Methods

		public override void ProcessMouseEnter()
		{
			base.ProcessMouseEnter();
			if (IsEnabled)
				IsHovered = true;
		}

		public override void ProcessMouseLeave()
		{
			base.ProcessMouseLeave();
			State &= ~(ButtonState.Hovered | ButtonState.Pressed);
		}

		protected override void OnMouseDown(ChainedMouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (e.Button == MouseButtons.Left && canClick())
				State |= ButtonState.Pressed;
			// As the universal Button does, the press stops here and does not reach controls below.
			e.Trapped = true;
		}

		protected override void OnMouseUp(ChainedMouseEventArgs e)
		{
			base.OnMouseUp(e);
			if (e.Button == MouseButtons.Left)
				State &= ~ButtonState.Pressed;
		}

		protected override void OnMouseClick(ChainedMouseEventArgs e)
		{
			// A click over the caption is the text label's first; one its handler traps is not the button's click.
			if (_textLabel.IsVisible && _textLabel.ContainsPoint(e.Location))
			{
				CallHelper.Call(TextLabelMouseClick, this, e);
				if (e.Trapped)
					return;
			}
			base.OnMouseClick(e);
			if (e.Button == MouseButtons.Left && canClick())
				OnClick();
		}

		protected override void OnEnabledChanged()
		{
			// A disabled button shows neither hover nor press.
			if (!IsEnabled)
				_state &= ~(ButtonState.Hovered | ButtonState.Pressed);

			UpdateAppearance();
			base.OnEnabledChanged();
		}

		protected override void OnSkinApplied()
		{
			SetConstraintsOnControl();
			UpdateAppearance();
			base.OnSkinApplied();
		}

		#endregion

		#region Protected Methods

		protected virtual void OnClick()
		{
			CallHelper.Call(Click, this);
		}

		protected virtual void OnButtonStateChanged()
		{
			UpdateAppearance();
			CallHelper.Call(StateChanged, this);
		}

		/// <summary>
		/// Takes the background image and alpha of the current state from the style. A state
		/// without an image of its own shows the one of the state it extends (checked and hovered
		/// falls back to checked), and in the end the normal one.
		/// </summary>
		protected virtual void UpdateBackground()
		{
			if (_style == null)
				return;

			var alpha = _style.BackgroundAlpha;
			if (!IsEnabled)
			{
				BackgroundImage = _style.DisabledBackgroundImage ?? _style.NormalBackgroundImage;
				if (alpha != null) BackgroundAlpha = alpha.Disabled;
			}
			else if (IsPressed)
			{
				BackgroundImage = _style.PressedBackgroundImage ?? _style.NormalBackgroundImage;
				if (alpha != null) BackgroundAlpha = alpha.Pressed;
			}
			else if (IsChecked && IsHovered)
			{
				BackgroundImage = _style.CheckedHoveredBackgroundImage ?? _style.CheckedBackgroundImage ?? _style.NormalBackgroundImage;
				if (alpha != null) BackgroundAlpha = alpha.CheckedHovered;
			}
			else if (IsChecked)
			{
				BackgroundImage = _style.CheckedBackgroundImage ?? _style.NormalBackgroundImage;
				if (alpha != null) BackgroundAlpha = alpha.Checked;
			}
			else if (IsHovered)
			{
				BackgroundImage = _style.HoveredBackgroundImage ?? _style.NormalBackgroundImage;
				if (alpha != null) BackgroundAlpha = alpha.Hovered;
			}
			else
			{
				BackgroundImage = _style.NormalBackgroundImage;
				if (alpha != null) BackgroundAlpha = alpha.Normal;
			}
		}

		/// <summary>
		/// Places the text label inside the button by the style's text alignment, kept off the
		/// edges by the style's text margin.
		/// </summary>
		protected virtual void SetConstraintsOnControl()
		{
			var layout = Layout as SpringLayout;
			if (layout == null || _style == null)
				return;

			layout.RemoveLayoutControl(_textLabel);

			var margin = _style.TextMargin;
			switch (_style.TextAlign)
			{
				case ContentAlignment.TopLeft:
				case ContentAlignment.MiddleLeft:
				case ContentAlignment.BottomLeft:
					layout.SetConstraint(Edge.Left, _textLabel, margin.Left, Edge.Left, this);
					break;
				case ContentAlignment.TopRight:
				case ContentAlignment.MiddleRight:
				case ContentAlignment.BottomRight:
					layout.SetConstraint(Edge.Right, _textLabel, -margin.Right, Edge.Right, this);
					break;
				default:
					layout.SetConstraint(Edge.HorizontalCenter, _textLabel, margin.Left - margin.Right, Edge.HorizontalCenter, this);
					break;
			}

			switch (_style.TextAlign)
			{
				case ContentAlignment.TopLeft:
				case ContentAlignment.TopCenter:
				case ContentAlignment.TopRight:
					layout.SetConstraint(Edge.Top, _textLabel, margin.Top, Edge.Top, this);
					break;
				case ContentAlignment.BottomLeft:
				case ContentAlignment.BottomCenter:
				case ContentAlignment.BottomRight:
					layout.SetConstraint(Edge.Bottom, _textLabel, -margin.Bottom, Edge.Bottom, this);
					break;
				default:
					layout.SetConstraint(Edge.VerticalCenter, _textLabel, margin.Top - margin.Bottom, Edge.VerticalCenter, this);
					break;
			}

			InvalidateLayout();
		}

		#endregion

		#region Private Methods

		private bool canClick()
		{
			return IsEnabled && !IsReadOnly;
		}

		private void setStateFlag(ButtonState flag, bool value)
		{
			State = value ? State | flag : State & ~flag;
		}

		/// <summary>
		/// The label takes the style of the current state, falling back to the normal one; with no
		/// label style at all it keeps its own.
		/// </summary>
		private void updateLabelStyle()
		{
			if (_style == null)
				return;

			ILabelStyle labelStyle;
			if (!IsEnabled)
				labelStyle = _style.DisabledLabelStyle;
			else if (IsPressed)
				labelStyle = _style.PressedLabelStyle;
			else if (IsHovered)
				labelStyle = _style.HoveredLabelStyle;
			else
				labelStyle = _style.NormalLabelStyle;

			labelStyle = labelStyle ?? _style.NormalLabelStyle;
			if (labelStyle != null)
				_textLabel.Style = labelStyle;
		}

		#endregion
	}
}
