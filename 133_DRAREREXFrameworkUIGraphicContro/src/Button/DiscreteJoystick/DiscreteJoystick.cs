/*
 * Turns a button into an eight-way joystick whose direction comes either from the mouse or from a
 * normalized point. Mouse hits are resolved by testing per-direction mask images, and programmatic
 * input is resolved by the signs of discretized coordinates. Both paths funnel into
 * setCurrentDirection. That method swaps the pressed and hovered images of the inherited
 * SimpleButtonStyle to the direction's images and then refreshes the background. When a position
 * change is requested, the current direction is mapped back to a point scaled by Step and sent
 * through PositionChangeRequested.
 */
using System;
using System.Drawing;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.DiscreteJoystick;
using DRAREREX.Framework.UI.GraphicControls.Button.DiscreteLever;
using DRAREREX.Framework.Utility;


namespace DRAREREX.Framework.UI.GraphicControls.Button.DiscreteJoystick
{
    /// <summary>
    /// Three image names per direction, for hovered, pressed and mask. ActiveMaskColor is the
    /// colour in a mask image that counts as a hit.
    /// </summary>
    [Serializable]
    public class DiscreteJoystickStyle
    {
        public Color ActiveMaskColor { get; set; }
        public string NorthHoveredImage { get; set; }
        public string NorthPressedImage { get; set; }
        public string NorthMaskImage { get; set; }
        public string SouthHoveredImage { get; set; }
        public string SouthPressedImage { get; set; }
        public string SouthMaskImage { get; set; }
        public string WestHoveredImage { get; set; }
        public string WestPressedImage { get; set; }
        public string WestMaskImage { get; set; }
        public string EastHoveredImage { get; set; }
        public string EastPressedImage { get; set; }
        public string EastMaskImage { get; set; }

        public string NorthEastHoveredImage { get; set; }
        public string NorthEastPressedImage { get; set; }
        public string NorthEastMaskImage { get; set; }
        public string NorthWestHoveredImage { get; set; }
        public string NorthWestPressedImage { get; set; }
        public string NorthWestMaskImage { get; set; }
        public string SouthEastHoveredImage { get; set; }
        public string SouthEastPressedImage { get; set; }
        public string SouthEastMaskImage { get; set; }
        public string SouthWestHoveredImage { get; set; }
        public string SouthWestPressedImage { get; set; }
        public string SouthWestMaskImage { get; set; }
    }


    public class DiscreteJoystick : AbstractDiscreteControl, IDiscreteJoystick
    {
        /// <summary>
        /// Starts at None and only changes through setCurrentDirection, which keeps the button
        /// images in step with it.
        /// </summary>
        private DiscreteJoystickDirection _currentDirection;
        public event DataEventHandler<PointF> PositionChangeRequested;

        public DiscreteJoystick(string skinId, IGraphicControlsFactory factory, IGraphicControlRenderer renderer)
            : base(skinId, factory, renderer)
        {
            _currentDirection = DiscreteJoystickDirection.None;
        }

        /// <summary>
        /// Must be set before mouse tracking; image switching and mask hit-tests dereference it
        /// without a null check.
        /// </summary>
        public DiscreteJoystickStyle Style { get; set; }

        /// <summary>
        /// Takes the point as a direction request, for example from a keyboard or gamepad, and
        /// skips the mask hit-test; only the signs of the discretized axes matter.
        /// </summary>
        public void SetDirection(PointF position)
        {
            setCurrentDirection(convertNormalizedCoordinatesToDirection(position));
        }

        /// <summary>
        /// Scales the emitted offset in tenths. For example, Step = 5 gives 0.5 per axis.
        /// </summary>
        public int Step { get; set; }

        protected override void ResetCurrentDirection()
        {
            setCurrentDirection(DiscreteJoystickDirection.None);
        }

        /// <summary>
        /// A null style resets to None and logs an error instead of throwing, so the control
        /// degrades to its normal images.
        /// </summary>
        protected override void UpdateCurrentDirectionByMouseLocation(Point mouseLocation)
        {
            if (IsDisposed)
            {
                return;
            }
            if (Style == null)
            {
                ResetCurrentDirection();
                Log.Error("[DiscreteJoystick] style is null.");
                return;
            }
            setCurrentDirection(getDirection(mouseLocation));
        }

        /// <summary>
        /// Short-circuits when no direction is active, so the mask test runs only while a direction
        /// is held. It is true only if the cursor is still over that same direction's mask.
        /// </summary>
        protected override bool CheckIfPositionChangeEventIsRequired(Point mouseLocation)
        {
            return (_currentDirection != DiscreteJoystickDirection.None) && (_currentDirection == getDirection(mouseLocation));
        }

        protected override void OnPositionChangeRequested()
        {
            CallHelper.Call(PositionChangeRequested, this, convertDirectionToNormalizedCoordinates(_currentDirection));
        }

        /// <summary>
        /// Overwrites the shared SimpleButtonStyle's pressed and hovered entries. None restores
        /// them to the normal image, so an idle joystick looks like a plain button.
        /// </summary>
        protected override void UpdateImagesForCurrentDirection()
        {
            switch (_currentDirection)
            {
                case DiscreteJoystickDirection.North:
                    SimpleButtonStyle.PressedBackgroundImage = Style.NorthPressedImage;
                    SimpleButtonStyle.HoveredBackgroundImage = Style.NorthHoveredImage;
                    break;
                case DiscreteJoystickDirection.NorthEast:
                    SimpleButtonStyle.PressedBackgroundImage = Style.NorthEastPressedImage;
                    SimpleButtonStyle.HoveredBackgroundImage = Style.NorthEastHoveredImage;
                    break;
                case DiscreteJoystickDirection.NorthWest:
                    SimpleButtonStyle.PressedBackgroundImage = Style.NorthWestPressedImage;
                    SimpleButtonStyle.HoveredBackgroundImage = Style.NorthWestHoveredImage;
                    break;
                case DiscreteJoystickDirection.South:
                    SimpleButtonStyle.PressedBackgroundImage = Style.SouthPressedImage;
                    SimpleButtonStyle.HoveredBackgroundImage = Style.SouthHoveredImage;
                    break;
                case DiscreteJoystickDirection.SouthEast:
                    SimpleButtonStyle.PressedBackgroundImage = Style.SouthEastPressedImage;
                    SimpleButtonStyle.HoveredBackgroundImage = Style.SouthEastHoveredImage;
                    break;
                case DiscreteJoystickDirection.SouthWest:
                    SimpleButtonStyle.PressedBackgroundImage = Style.SouthWestPressedImage;
                    SimpleButtonStyle.HoveredBackgroundImage = Style.SouthWestHoveredImage;
                    break;
                case DiscreteJoystickDirection.West:
                    SimpleButtonStyle.PressedBackgroundImage = Style.WestPressedImage;
                    SimpleButtonStyle.HoveredBackgroundImage = Style.WestHoveredImage;
                    break;
                case DiscreteJoystickDirection.East:
                    SimpleButtonStyle.PressedBackgroundImage = Style.EastPressedImage;
                    SimpleButtonStyle.HoveredBackgroundImage = Style.EastHoveredImage;
                    break;
                case DiscreteJoystickDirection.None:
                    SimpleButtonStyle.PressedBackgroundImage = SimpleButtonStyle.NormalBackgroundImage;
                    SimpleButtonStyle.HoveredBackgroundImage = SimpleButtonStyle.NormalBackgroundImage;
                    break;
                default:
                    Log.Error(string.Format("Unrecognized direction: {0}. Normal images will be used.", _currentDirection));
                    SimpleButtonStyle.PressedBackgroundImage = SimpleButtonStyle.NormalBackgroundImage;
                    SimpleButtonStyle.HoveredBackgroundImage = SimpleButtonStyle.NormalBackgroundImage;
                    break;
            }
        }

        /// <summary>
        /// The bounds check comes first, so a cursor outside the control never reaches the mask
        /// tests, even when a mask image extends further.
        /// </summary>
        private DiscreteJoystickDirection getDirection(Point mouseLocation)
        {
            if (!ContainsPoint(ClientPointToParent(mouseLocation)))
            {
                return DiscreteJoystickDirection.None;
            }

            if (IsMouseCursorOverMask(ResourceManager.GetResource(Style.NorthMaskImage), Style.ActiveMaskColor, mouseLocation))
            {
                return DiscreteJoystickDirection.North;
            }
            if (IsMouseCursorOverMask(ResourceManager.GetResource(Style.NorthEastMaskImage), Style.ActiveMaskColor, mouseLocation))
            {
                return DiscreteJoystickDirection.NorthEast;
            }
            if (IsMouseCursorOverMask(ResourceManager.GetResource(Style.NorthWestMaskImage), Style.ActiveMaskColor, mouseLocation))
            {
                return DiscreteJoystickDirection.NorthWest;
            }
            if (IsMouseCursorOverMask(ResourceManager.GetResource(Style.SouthMaskImage), Style.ActiveMaskColor, mouseLocation))
            {
                return DiscreteJoystickDirection.South;
            }
            if (IsMouseCursorOverMask(ResourceManager.GetResource(Style.SouthEastMaskImage), Style.ActiveMaskColor, mouseLocation))
            {
                return DiscreteJoystickDirection.SouthEast;
            }
            if (IsMouseCursorOverMask(ResourceManager.GetResource(Style.SouthWestMaskImage), Style.ActiveMaskColor, mouseLocation))
            {
                return DiscreteJoystickDirection.SouthWest;
            }
            if (IsMouseCursorOverMask(ResourceManager.GetResource(Style.WestMaskImage), Style.ActiveMaskColor, mouseLocation))
            {
                return DiscreteJoystickDirection.West;
            }
            if (IsMouseCursorOverMask(ResourceManager.GetResource(Style.EastMaskImage), Style.ActiveMaskColor, mouseLocation))
            {
                return DiscreteJoystickDirection.East;
            }

            return DiscreteJoystickDirection.None;
        }

        /// <summary>
        /// Repeated mouse moves inside the same region return early here, so images are not rebuilt
        /// on every move.
        /// </summary>
        private void setCurrentDirection(DiscreteJoystickDirection direction)
        {
            if (direction == _currentDirection)
            {
                return;
            }

            _currentDirection = direction;

            // The images must be swapped before UpdateBackground, because the background reads the
            // pressed and hovered images just written into SimpleButtonStyle.
            UpdateImagesForCurrentDirection();
            UpdateBackground();
        }

        /// <summary>
        /// Positive y means north, which is the opposite of screen coordinates where y grows
        /// downward. Diagonals get full magnitude on both axes, so NorthEast with Step = 10 gives
        /// (1, 1), not a unit-length vector.
        /// </summary>
        private PointF convertDirectionToNormalizedCoordinates(DiscreteJoystickDirection currentDirection)
        {
            float x = 0, y = 0;
            switch (currentDirection)
            {
                case DiscreteJoystickDirection.North:
                    x = 0;
                    y = 1;
                    break;
                case DiscreteJoystickDirection.NorthEast:
                    x = 1;
                    y = 1;
                    break;
                case DiscreteJoystickDirection.East:
                    x = 1;
                    y = 0;
                    break;
                case DiscreteJoystickDirection.SouthEast:
                    x = 1;
                    y = -1;
                    break;
                case DiscreteJoystickDirection.South:
                    x = 0;
                    y = -1;
                    break;
                case DiscreteJoystickDirection.SouthWest:
                    x = -1;
                    y = -1;
                    break;
                case DiscreteJoystickDirection.West:
                    x = -1;
                    y = 0;
                    break;
                case DiscreteJoystickDirection.NorthWest:
                    x = -1;
                    y = 1;
                    break;
                // None is not expected when a change is requested. It is logged and falls through
                // to (0, 0), so the event still fires with a zero offset.
                case DiscreteJoystickDirection.None:
                    Log.Error(string.Format("Unexpected value of currentDirection: {0}.", currentDirection));
                    break;
                default:
                    Guard.ThrowValueNotSupported(currentDirection, "currentDirection");
                    break;
            }

            // Float arithmetic throughout: x * Step is a float, so the result is not truncated.
            // For example, SouthWest with Step = 3 gives (-0.3, -0.3).
            return new PointF(x * Step / 10, y * Step / 10);
        }

        /// <summary>
        /// Only the sign of each discretized axis is used. A positive X with a negative Y gives
        /// SouthEast, and zero on both gives None.
        /// </summary>
        private static DiscreteJoystickDirection convertNormalizedCoordinatesToDirection(PointF position)
        {
            var discreteX = GetDiscreteValue(position.X);
            var discreteY = GetDiscreteValue(position.Y);


            if (discreteX > 0)
            {
                if (discreteY > 0)
                {
                    return DiscreteJoystickDirection.NorthEast;
                }
                if (discreteY < 0)
                {
                    return DiscreteJoystickDirection.SouthEast;
                }
                return DiscreteJoystickDirection.East;
            }
            if (discreteX < 0)
            {
                if (discreteY > 0)
                {
                    return DiscreteJoystickDirection.NorthWest;
                }
                if (discreteY < 0)
                {
                    return DiscreteJoystickDirection.SouthWest;
                }
                return DiscreteJoystickDirection.West;
            }

            if (discreteY > 0)
            {
                return DiscreteJoystickDirection.North;
            }
            if (discreteY < 0)
            {
                return DiscreteJoystickDirection.South;
            }
            return DiscreteJoystickDirection.None;
        }
    }
}
