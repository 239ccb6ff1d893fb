/*
 * Turns pointer positions over two mask images into a three-way Up, Down or None direction, shows
 * matching pressed and hovered images, and raises PositionChangeRequested with a signed value
 * scaled by Step. The base class drives the flow: hovering calls
 * UpdateCurrentDirectionByMouseLocation, a press checks CheckIfPositionChangeEventIsRequired, and
 * a release or a scene refresh during capture ends in OnPositionChangeRequested. _currentDirection
 * is the shared state, written only through setCurrentDirection so the images always follow it.
 * SetLeverPosition sets the same state from an external value instead of the mouse.
 */
using System.Drawing;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.DiscreteLever;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Label;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.Button.DiscreteLever
{
    /// <summary>
    /// Class representing discrete lever. Due to lack of better idea how to implement it
    /// most of the function was inherited from AbstractDiscreteControl
    /// In this control controlDirection is set dependent on position, and every change of control position calls 
    /// PositionChanged event
    /// </summary>
    public class DiscreteLever : AbstractDiscreteControl, IDiscreteLever
    {
        /// <summary>
        /// Starts as None and changes only in setCurrentDirection, which also refreshes the images.
        /// </summary>
        private DiscreteLeverDirection _currentDirection;

        /// <summary>
        /// Caption label is created from its own skin id and added as a child control, so its
        /// placement comes from _layout.
        /// </summary>
        private readonly ILabel _captionLabel;
        private readonly SpringLayout _layout;

        /// <summary>
        /// Constructor. Inherited properties of AbstractDiscreteControl  
        /// </summary>
        /// <param name="skinId">skin id of a control</param>
        /// <param name="factory">factory of graphic controls</param>
        /// <param name="renderer">control rendered</param>
        /// <param name="topLabelSkinId">id od skin for caption label</param>
        public DiscreteLever(string skinId, IGraphicControlsFactory factory, IGraphicControlRenderer renderer, string topLabelSkinId)
            : base(skinId, factory, renderer)
        {
            // Checked before factory is used to create the caption label.
            Guard.ArgumentNotNull(factory, "factory");
            _captionLabel = factory.CreateLabel(topLabelSkinId);
            Controls.Add(_captionLabel);

            _layout = new SpringLayout();
            Layout = _layout;
            _currentDirection = DiscreteLeverDirection.None;
        }

        /// <summary>
        /// Step property, (cset by mapping processor). Determines scale factor (HAC: direction range)
        /// </summary>
        public int Step { private get; set; }
        
        /// <summary>
        /// rendering property
        /// </summary>
        public DiscreteLeverStyle Style { get; set; }

        /// <summary>
        /// Handler for Postion change event.
        /// </summary>
        public event DataEventHandler<double> PositionChangeRequested;

        /// <inheritdoc/>
        public void SetLeverPosition(double leverPosition)
        {
            // Only the sign of the input counts: 0.3 gives 1 (Up), -2 gives -1 (Down), and 0 or
            // NaN gives 0 (None), because NaN fails both comparisons.
            var discreteValue = GetDiscreteValue((float)leverPosition);
            if (discreteValue > 0)
            {
                State = ButtonState.Pressed;
                setCurrentDirection(DiscreteLeverDirection.Up);
            }
            else if (discreteValue < 0)
            {
                State = ButtonState.Pressed;
                setCurrentDirection(DiscreteLeverDirection.Down);
            }
            else
            {
                State = ButtonState.Normal;
                setCurrentDirection(DiscreteLeverDirection.None);
            }
        }
        
        /// <inheritdoc />
        protected override void OnSkinApplied()
        {
            // Style is read here without a null check, so it has to be assigned before the skin is
            // applied.
            _captionLabel.Text = Style.CaptionLabelText;
            _layout.SetConstraint(Edge.Top,
                                  _captionLabel,
                                  Style.CaptionLabelTopMargin,
                                  Edge.Top,
                                  this);
            // Places the label flush with the lever's left edge; the constraint above puts its top
            // CaptionLabelTopMargin below the lever's top.
            _layout.SetConstraint(Edge.Left,
                                  _captionLabel,
                                  0,
                                  Edge.Left,
                                  this);

            // The base call then refreshes the direction images and the background.
            base.OnSkinApplied();
        }

        /// <inheritdoc />
        protected override void ResetCurrentDirection()
        {
            setCurrentDirection(DiscreteLeverDirection.None);
        }

        /// <inheritdoc />
        protected override void UpdateCurrentDirectionByMouseLocation(Point mouseLocation)
        {
            // A disposed control ignores late mouse input and keeps its direction.
            if (IsDisposed)
            {
                return;
            }
            // getDirection reads mask names from Style, so a missing Style falls back to None and
            // logs instead.
            if (Style == null)
            {
                ResetCurrentDirection();
                Log.Error("Style is null.");
                return;
            }
            setCurrentDirection(getDirection(mouseLocation));
        }

        /// <inheritdoc />
        protected override bool CheckIfPositionChangeEventIsRequired(Point mouseLocation)
        {
            // True only when the lever already points somewhere and the pointer is still over that
            // same direction's mask. Hovering has usually set the direction before the press, so a
            // press on the Up mask gives true.
            return _currentDirection != DiscreteLeverDirection.None &&
                   _currentDirection == getDirection(mouseLocation);
        }

        /// <inheritdoc />
        protected override void OnPositionChangeRequested()
        {
            // Sends the scaled value of the current direction to the subscribers.
            CallHelper.Call(PositionChangeRequested, this, convertDirectionIntoNormalizedCoordinates(_currentDirection));
        }

        /// <inheritdoc />
        protected override void UpdateImagesForCurrentDirection()
        {
            // None points both pressed and hovered images at the normal image, so pressing outside
            // both masks shows no highlight.
            switch (_currentDirection)
            {
                case DiscreteLeverDirection.Up:
                    this.SimpleButtonStyle.PressedBackgroundImage = Style.UpPressedImage;
                    this.SimpleButtonStyle.HoveredBackgroundImage = Style.UpHoveredImage;
                    break;
                case DiscreteLeverDirection.Down:
                    this.SimpleButtonStyle.PressedBackgroundImage = Style.DownPressedImage;
                    this.SimpleButtonStyle.HoveredBackgroundImage = Style.DownHoveredImage;
                    break;
                case DiscreteLeverDirection.None:
                    this.SimpleButtonStyle.PressedBackgroundImage = this.SimpleButtonStyle.NormalBackgroundImage;
                    this.SimpleButtonStyle.HoveredBackgroundImage = this.SimpleButtonStyle.NormalBackgroundImage;
                    break;
                default:
                    Log.Error(string.Format("Unrecognized direction: {0}. Normal images will be used.", _currentDirection));
                    this.SimpleButtonStyle.PressedBackgroundImage = this.SimpleButtonStyle.NormalBackgroundImage;
                    this.SimpleButtonStyle.HoveredBackgroundImage = this.SimpleButtonStyle.NormalBackgroundImage;
                    break;
            }
        }

        private DiscreteLeverDirection getDirection(Point mouseLocation)
        {
            var result = DiscreteLeverDirection.None;

            // ContainsPoint expects parent coordinates, while the masks are sampled with the raw
            // client coordinates.
            if (ContainsPoint(ClientPointToParent(mouseLocation)))
            {
                // The Up mask is tested first, so a pixel active in both masks counts as Up; each
                // mask needs to be at least as large as the control for GetPixel.
                if (IsMouseCursorOverMask(ResourceManager.GetResource(Style.UpMaskImage), Style.ActiveMaskColor, mouseLocation))
                {
                    result = DiscreteLeverDirection.Up;
                }
                else if (IsMouseCursorOverMask(ResourceManager.GetResource(Style.DownMaskImage), Style.ActiveMaskColor, mouseLocation))
                {
                    result = DiscreteLeverDirection.Down;
                }
                else
                {
                    result = DiscreteLeverDirection.None;
                }
            }
            return result;
        }

        /// <summary>
        /// Setting the same direction again returns early and skips the image and background
        /// refresh.
        /// </summary>
        private void setCurrentDirection(DiscreteLeverDirection direction)
        {
            if (direction == _currentDirection)
            {
                return;
            }

            _currentDirection = direction;

            UpdateImagesForCurrentDirection();

            UpdateBackground();
        }

        /// <summary>
        /// Maps Up to 1.0 and Down to -1.0, then scales by Step; None is not a supported input and
        /// goes to Guard.ThrowValueNotSupported.
        /// </summary>
        private double convertDirectionIntoNormalizedCoordinates(DiscreteLeverDirection currentDirection)
        {
            var normalizedValue = 0.0;
            switch (currentDirection)
            {
                case DiscreteLeverDirection.Up:
                    normalizedValue = 1.0;
                    break;
                case DiscreteLeverDirection.Down:
                    normalizedValue = -1.0;
                    break;
                default:
                    Guard.ThrowValueNotSupported(currentDirection, "currentDirection");
                    break;
            }
            // Floating-point division: Step 5 with Up gives 5.0 / 10 = 0.5, and Step 10 with Down
            // gives -1.0.
            return (normalizedValue * Step) / 10;
        }
    }
}
