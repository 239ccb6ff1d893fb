/*
 * Runs a button that switches among the record, disabled and rollback styles of an
 * IAlertButtonStyle and lays an animated image box over its whole area. Setting IsAnimation,
 * IsDisabled or State to a new value, or calling SetAlpha, runs updateAppearance. That method
 * reapplies the style, then decides whether the animated image shows and what background alpha the
 * button gets. IsRollbackStateAvailable reapplies only the style. Nothing changes until Style is
 * set, because both update methods return early while it is null.
 */
using System;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.AnimatedButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ImageBox;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.Button;
using DRAREREX.Framework.UI.Layouts;

namespace DRAREREX.Framework.UI.GraphicControls.Button.AnimatedButton
{
    public class AlertButton : SimpleButton, IAlertButton
    {
        public const string ROLLBACK_ACTIVE_IMAGE_BOX_SKIN_ID = "{BCBEC4DF-5880-40D6-8FE0-FE502FEED8E4}";

        public event EventHandler AlertRised;
        public event EventHandler SwitchToRollbackStateRequest;

        private IImageBox _animatedImage;

        private readonly SpringLayout _layout;

        private bool _isAnimation;
        private bool _isDisabled;
        private bool _isRollbackStateAvailable;

        /// <summary>
        /// Background alpha handed to the base class by updateAppearance; it starts at 0 and only
        /// SetAlpha changes it.
        /// </summary>
        private byte _alpha;

        public AlertButton(string skinId, IGraphicControlsFactory factory, IGraphicControlRenderer renderer, string animatedSkinId)
            : base(skinId, factory, renderer, String.Empty)
        {
            Guard.ArgumentNotNull(factory, "factory");

            // Kept in a typed field so initializeControl can call SetConstraint without casting
            // Layout.
            _layout = new SpringLayout();
            Layout = _layout;

            _alpha = 0;

            // Must run after _layout is assigned, because initializeControl constrains the image
            // through _layout; called earlier it would dereference null.
            createAnimatedImage(factory, animatedSkinId);
        }

        #region properties

        public bool IsAnimation
        {
            get { return _isAnimation; }
            set
            {
                if (_isAnimation != value)
                {
                    _isAnimation = value;
                    updateAppearance();
                }
            }
        }

        public bool IsDisabled
        {
            get { return _isDisabled; }
            set
            {
                if (_isDisabled != value)
                {
                    _isDisabled = value;
                    updateAppearance();
                }
            }
        }

        public string SimpleStateToolTipInfoTitle { get; set; }
        public string AnimatedStateToolTipInfoTitle { get; set; }
        public string DisabledStateToolTipInfoTitle { get; set; }

        public IAlertButtonStyle Style { get; set; }


        public override ButtonState State
        {
            get { return base.State; }
            set
            {
                // Comparing first means reassigning the same state does not re-run
                // updateAppearance.
                if (State != value)
                {
                    base.State = value;

                    updateAppearance();
                }
            }
        }

        /// <summary>
        /// The setter discards outside assignments, so only updateAppearance, which writes
        /// base.BackgroundAlpha directly, controls the background alpha.
        /// </summary>
        public override byte BackgroundAlpha
        {
            get { return base.BackgroundAlpha; } // fake
            set { } // fake
        }

        /// <summary>
        /// Unlike the flag setters, this re-runs updateAppearance even when the value is unchanged.
        /// </summary>
        public void SetAlpha(byte alpha)
        {
            _alpha = alpha;
            updateAppearance();
        }

        public bool IsRollbackStateAvailable
        {
            get { return _isRollbackStateAvailable; }
            set
            {
                if (_isRollbackStateAvailable == value)
                    return;
                _isRollbackStateAvailable = value;
                // Rollback affects only the chosen style and tooltip, not the animation or alpha,
                // so updateStyle is enough here.
                updateStyle();
            }
        }

        #endregion

        #region overriders

        protected override void OnSkinApplied()
        {
            base.OnSkinApplied();

            updateAppearance();

            // The size comes from the hovered background of whichever style updateAppearance just
            // selected, so that call must come first.
            Size = ResourceManager.GetResourceSize(SimpleButtonStyle.HoveredBackgroundImage);
        }

        protected override void OnClick()
        {
            // A disabled button neither runs the base click handling nor raises AlertRised.
            if (IsDisabled)
                return;

            base.OnClick();
            CallHelper.Call(AlertRised, this);
        }

        #endregion

        #region evens's processing

        /// <summary>
        /// Example: while animating and not hovered or pressed, the image is visible and animating
        /// and the background alpha is 0; on hover the image hides and the background takes _alpha.
        /// When not animating, the image is hidden and stopped and the background always uses
        /// _alpha.
        /// </summary>
        private void updateAppearance()
        {
            if (Style == null)
                return;

            updateStyle();

            if (IsAnimation)
            {
                _animatedImage.IsAnimationActive = true;
                base.BackgroundAlpha = (IsHovered || IsPressed) ? _alpha : (byte)0;
                _animatedImage.IsVisible = !(IsHovered || IsPressed);
            }
            else
            {
                _animatedImage.IsVisible = false;
                _animatedImage.IsAnimationActive = false;
                base.BackgroundAlpha = _alpha;
            }
        }

        private void updateStyle()
        {
            if (Style == null)
                return;

            // Animation or rollback takes priority over IsDisabled, so a button that is both
            // disabled and animating gets the rollback style with the animated-state title.
            if (IsAnimation || IsRollbackStateAvailable)
            {
                SimpleButtonStyle = Style.RollbackStyle;
                ToolTipInfo.Title = AnimatedStateToolTipInfoTitle;
            }
            else if (IsDisabled)
            {
                SimpleButtonStyle = Style.DisabledStyle;
                ToolTipInfo.Title = DisabledStateToolTipInfoTitle;
            }
            else
            {
                SimpleButtonStyle = Style.RecordStyle;
                ToolTipInfo.Title = SimpleStateToolTipInfoTitle;
            }
        }

        #endregion

        #region initialization

        /// <summary>
        /// The control starts hidden, and only updateAppearance shows it. Four zero-offset
        /// constraints stretch it over the button's full bounds.
        /// </summary>
        private void initializeControl(IGraphicControl control)
        {
            control.IsVisible = false;

            Controls.Add(control);

            _layout.SetConstraint(Edge.Bottom, control, 0, Edge.Bottom, this);
            _layout.SetConstraint(Edge.Top, control, 0, Edge.Top, this);
            _layout.SetConstraint(Edge.Left, control, 0, Edge.Left, this);
            _layout.SetConstraint(Edge.Right, control, 0, Edge.Right, this);
        }

        private void createAnimatedImage(IGraphicControlsFactory factory, string animatedSkinId)
        {
            _animatedImage = factory.CreateAnimatedImageBox(animatedSkinId);
            initializeControl(_animatedImage);
        }

        #endregion
    }
}
