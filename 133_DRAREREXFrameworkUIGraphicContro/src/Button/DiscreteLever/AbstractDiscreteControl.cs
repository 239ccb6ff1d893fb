using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.Button.DiscreteLever
{
    /// <summary>
    /// Abstract class implementing basic functionality of discrete controls.
    /// Discrete control can be (generally) in three state - two defined directions and "no direction"
    /// This class implements abstract features of discrete controls.
    /// </summary>
    public abstract class AbstractDiscreteControl : SimpleButton 
    {
        /// <summary>
        /// This is the interval between repeated position reports while the control is held.
        /// </summary>
        private readonly long CHANGE_POSITION_RECALL_PERIOD_MS = 500;
        private readonly global::System.Diagnostics.Stopwatch _lastPositionChangeTimeWatch = global::System.Diagnostics.Stopwatch.StartNew();

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="skinId">skin id of a control</param>
        /// <param name="factory">factory of graphic controls</param>
        protected AbstractDiscreteControl(string skinId, IGraphicControlsFactory factory, IGraphicControlRenderer renderer)
            : base(skinId, factory, renderer)
        {
        }

        /// <summary>
        /// Method for resetting control direction to neutral (NotApplicable) 
        /// </summary>
        protected abstract void ResetCurrentDirection();

        /// <summary>
        /// Method for updating control direction depending on current mouse location
        /// </summary>
        /// <param name="mouseLocation">Location od mouse pointer</param>
        protected abstract void UpdateCurrentDirectionByMouseLocation(global::System.Drawing.Point mouseLocation);

        /// <summary>
        /// Method for checking if PositionChange event shoud be raised.
        /// </summary>
        /// <param name="mouseLocation">Position of mouse pointer</param>
        /// <returns>True if change event should be risen. False otherwise</returns>
        protected abstract bool CheckIfPositionChangeEventIsRequired(global::System.Drawing.Point mouseLocation);

        /// <summary>
        /// Method for updating images responsible for button image depending on current control direction.
        /// </summary>
        protected abstract void UpdateImagesForCurrentDirection();

        /// <summary>
        /// Method called when necessary to call PositionChanged event.
        /// Actual even risen is determined by child class.
        /// </summary>
        protected abstract void OnPositionChangeRequested();

        /// <inheritdoc />
        public override void ProcessMouseDown(ChainedMouseEventArgs e)
        {
            // The pointer is captured so that move and up events keep arriving here after the
            // pointer leaves the control.
            Capture = true;
            // Timing and animation start only when the press lands on the half that is already
            // highlighted. A press on a neutral area captures the pointer but gives no repeats.
            if (CheckIfPositionChangeEventIsRequired(e.Location))
            {
                IsAnimationActive = true;
                _lastPositionChangeTimeWatch.Restart();
            }

            UpdateCurrentDirectionByMouseLocation(e.Location);

            e.Trapped = true;
            base.ProcessMouseDown(e);
        }

        /// <inheritdoc />
        public override void ProcessMouseUp(ChainedMouseEventArgs e)
        {
            // Stop freezes the elapsed time without clearing it; ProcessPrepareScene restarts it
            // after each repeat.
            _lastPositionChangeTimeWatch.Stop();
            IsAnimationActive = false;
            // Releasing still over the same half reports one final change, so a short click that
            // never reached the repeat interval still produces a single step.
            if (Capture)
            {
                if (CheckIfPositionChangeEventIsRequired(e.Location))
                {
                    OnPositionChangeRequested();
                }
            }

            Capture = false;
            // After release, the highlight follows the pointer if it is still on or near the
            // control; otherwise it goes back to neutral.
            if (ContainsPointOrNearToMouseDown(e.Location))
            {
                UpdateCurrentDirectionByMouseLocation(e.Location);
            }
            else
            {
                ResetCurrentDirection();
            }

            e.Trapped = true;
            base.ProcessMouseUp(e);
        }

        /// <inheritdoc />
        public override void ProcessMouseMove(ChainedMouseEventArgs e)
        {
            // While captured, moves do not change the direction, so dragging off the held half
            // keeps the pressed direction until release.
            if (!Capture)
            {
                UpdateCurrentDirectionByMouseLocation(e.Location);
            }

            e.Trapped = true;
            base.ProcessMouseMove(e);
        }

        /// <inheritdoc />
        public override void ProcessMouseLeave()
        {
            ResetCurrentDirection();

            base.ProcessMouseLeave();
        }

        /// <inheritdoc />
        protected override void ProcessPrepareScene()
        {
            // Because in WebApp we have 1 second mouse capture lock, we need to call OnPositionChangeRequested manually.
            // Otherwise the control could get stuck in direction state for up to 1 second
            if (Capture)
            {
                // Each frame checks the watch; once 500 ms have passed, one change is reported and
                // the watch restarts, giving about two repeats per second while held.
                if (_lastPositionChangeTimeWatch.ElapsedMilliseconds >= CHANGE_POSITION_RECALL_PERIOD_MS)
                {
                    OnPositionChangeRequested();
                    _lastPositionChangeTimeWatch.Restart();
                }
            }
            base.ProcessPrepareScene();
        }

        /// <inheritdoc />
        protected override void OnSkinApplied()
        {
            // The images are chosen for the current direction before the background is rebuilt, so
            // the new skin shows the correct half straight away.
            UpdateImagesForCurrentDirection();
            UpdateBackground();
            base.OnSkinApplied();
        }

        /// <summary>
        /// Method translating analog input (like [-10..10]) to discrete values: -1,0,1
        /// </summary>
        /// <param name="value">Analog input</param>
        /// <returns>Discrete output</returns>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "float")]
        protected static int GetDiscreteValue(float value)
        {
            // Only the sign matters, so for example 0.3 and 10 both give 1, and 0 gives 0.
            var discreteValue = 0;
            if (value > 0)
            {
                discreteValue = 1;
            }
            else if (value < 0)
            {
                discreteValue = -1;
            }

            return discreteValue;
        }

        /// <summary>
        /// Method checking if in given mouse location mask has active channel
        /// </summary>
        /// <param name="mask">Mask image</param>
        /// <param name="activeMaskColor">Color determining active channel in mask</param>
        /// <param name="mouseLocation">Position of mouse pointer</param>
        /// <returns>True is mask in mouse position has active channel. False otherwise</returns>
        protected static bool IsMouseCursorOverMask(Bitmap mask, Color activeMaskColor, Point mouseLocation)
        {
            // mouseLocation is passed to GetPixel unchanged, so it must lie inside the mask
            // bitmap; otherwise GetPixel throws ArgumentOutOfRangeException. The colour comparison
            // is an exact ARGB match.
            return mask.GetPixel(mouseLocation.X, mouseLocation.Y) == activeMaskColor;
        }
    }
}
