using System.Diagnostics.CodeAnalysis;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ImageButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ShrinkButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ImageBox;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.Button.ShrinkButton
{
	/// <summary>
	/// Represents a <see cref="SimpleButton"/> containing two <see cref="AnimatedImageBox"/>.
	/// </summary>
	/// <remarks>
	/// One <see cref="AnimatedImageBox"/> contains shrinking animation, 
	/// one <see cref="AnimatedImageBox"/> contains expanding animation.
	/// </remarks>
	public class ShrinkButton : SimpleButton, IShrinkButton
	{
		private readonly IImageBox _shrinkedImageBox;
		private readonly IImageBox _expandedImageBox;
		private IImageBox _currentAnimatedImageBox;

		/// <summary>
		/// Initializes a new instance of the <see cref="ShrinkButton"/> class.
		/// </summary>
		/// <param name="skinId">
		/// A identifier specifying a skin should be applied.
		/// </param>
		/// <param name="renderer">
		/// Instance of <see cref="IImageButtonRenderer"/>.
		/// </param>
		/// <param name="factory">
		/// Instance of <see cref="IGraphicControlsFactory"/>.
		/// </param>
		/// <param name="shrinkedAnimatedImageBoxSkinId">
		/// A identifier specifying a <see cref="AnimatedImageBox"/> skin <see cref="_shrinkedImageBox"/> should be applied.
		/// </param>
		/// <param name="expandedAnimatedImageBoxSkinId">
		/// A identifier specifying a <see cref="AnimatedImageBox"/> skin <see cref="_expandedImageBox"/> should be applied.
		/// </param>
		public ShrinkButton(
			string skinId,
			IGraphicControlsFactory factory,
			IImageButtonRenderer renderer,
			[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "Handled by Guard")]
			string shrinkedAnimatedImageBoxSkinId,
			[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "2", Justification = "Handled by Guard")]
			string expandedAnimatedImageBoxSkinId)
			: this(skinId, factory, renderer)
		{
			// The chained constructor has already run by this point, so this check only guards the
			// factory calls below.
			Guard.ArgumentNotNull(factory, "factory");

			var spring = new SpringLayout();
			Layout = spring;
			_shrinkedImageBox = factory.CreateAnimatedImageBox(shrinkedAnimatedImageBoxSkinId);
			// Both image boxes start hidden and disabled; only the current box is shown, and only
			// while animation is active.
			_shrinkedImageBox.IsVisible = false;
			Controls.Add(_shrinkedImageBox);
			_shrinkedImageBox.Location = new global::System.Drawing.Point();

			_shrinkedImageBox.IsEnabled = false;

			// Both boxes are pinned to the button's top-left corner with zero offset, so they
			// overlap exactly.
			spring.SetConstraint(Edge.Top, _shrinkedImageBox, 0, Edge.Top, this);
			spring.SetConstraint(Edge.Left, _shrinkedImageBox, 0, Edge.Left, this);

			_expandedImageBox = factory.CreateAnimatedImageBox(expandedAnimatedImageBoxSkinId);
			_expandedImageBox.IsVisible = false;
			Controls.Add(_expandedImageBox);
			_expandedImageBox.Location = new global::System.Drawing.Point();

			_expandedImageBox.IsEnabled = false;

			spring.SetConstraint(Edge.Top, _expandedImageBox, 0, Edge.Top, this);
			spring.SetConstraint(Edge.Left, _expandedImageBox, 0, Edge.Left, this);

			// The expanded box is current at first, matching the default state before any SwitchTo
			// call.
			_currentAnimatedImageBox = _expandedImageBox;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ShrinkButton"/> class.
		/// </summary>
		/// <param name="skinId">
		/// A identifier specifying a skin should be applied.
		/// </param>
		/// <param name="factory">
		/// Instance of <see cref="IGraphicControlsFactory"/>.
		/// </param>
		/// <param name="renderer">
		/// Instance of <see cref="IImageButtonRenderer"/>.
		/// </param>
		public ShrinkButton(string skinId, IGraphicControlsFactory factory, IImageButtonRenderer renderer)
			:base(skinId, factory, renderer)
		{
		}

		#region Implementation of IShrinkButton

		/// <summary>
		/// Gets or sets a value specifying an identifier of a skin for the shrinked state.
		/// </summary>
		public string ShrinkedImage { get; set; }

		/// <summary>
		/// Gets or sets a value specifying an identifier of a skin for the expanded state.
		/// </summary>
		public string ExpandedImage { get; set; }

		/// <summary>
		/// Gets or sets a value specifying a control should animate it's <b>content</b> or not.
		/// </summary>
		public override bool IsAnimationActive
		{
			get
			{
				return base.IsAnimationActive;
			}
			set
			{
				// Visibility is updated only on a real change, so setting the same value again
				// leaves the boxes alone.
				if (base.IsAnimationActive != value)
				{
					base.IsAnimationActive = value;
					setCurrentImageBoxVisibility(base.IsAnimationActive);
				}
			}
		}

		/// <summary>
		/// Switches this <see cref="ShrinkButton"/> states to new state.
		/// </summary> 
		/// <param name="isShrinked">If <b>true</b>, the state is switched to the <see cref="ShrinkedImage"/>. 
		/// Otherwise to the <see cref="ExpandedImage"/>.</param>
		public void SwitchTo(bool isShrinked)
		{
			if (isShrinked)
			{
				// The background is set from ShrinkedImage or ExpandedImage as they are now; if
				// either is null, that null is assigned.
				BackgroundImage = ShrinkedImage;
				switchCurrentAnimatedImageBox(_shrinkedImageBox, _expandedImageBox);
			}
			else
			{
				BackgroundImage = ExpandedImage;
				switchCurrentAnimatedImageBox(_expandedImageBox, _shrinkedImageBox);
			}
		}

		#endregion // Implementation of IShrinkButton

		#region Overrides of WidgetBase

		/// <summary>
		/// Occurs when a skin has been applied.
		/// </summary>
		protected override void OnSkinApplied()
		{
			// Reapplies visibility after a skin change so the current box matches the animation
			// flag before the base handling runs.
			setCurrentImageBoxVisibility(IsAnimationActive);
			base.OnSkinApplied();
		}

		#endregion

		private void setCurrentImageBoxVisibility(bool isVisible)
		{
			if (_currentAnimatedImageBox != null)
			{
				_currentAnimatedImageBox.IsVisible = isVisible;
			}
		}

		private void switchCurrentAnimatedImageBox(IImageBox activatedBox, IImageBox deactivatedBox)
		{
			// A null current box means the image boxes were never created, so switching is skipped
			// entirely.
			if (_currentAnimatedImageBox != null)
			{
				_currentAnimatedImageBox = activatedBox;
				// The new box becomes visible only if animation is active, and the other box is
				// always hidden, so at most one box shows at a time.
				_currentAnimatedImageBox.IsVisible = IsAnimationActive;
				deactivatedBox.IsVisible = false;
			}
		}
	}
}
