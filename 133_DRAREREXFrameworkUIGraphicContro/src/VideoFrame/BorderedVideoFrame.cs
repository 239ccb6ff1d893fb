/*
 * Draws a video frame with a status-colored border. The constructor turns clipping on and
 * subscribes to the static `Panomorph.PanomorphWrapper.IsStartedChanged` event, so each change of
 * that wrapper's started state switches the zoom strategy. When the skin is applied, the border
 * width from `BorderedStyle` becomes the control's padding. Non-client painting runs the base
 * drawing first and then the bordered renderer. `GetBorderColor` maps `StatusBorder` to one of the
 * style's colors, and `Dispose` removes the event subscription.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame.Renderer;

namespace DRAREREX.Framework.UI.GraphicControls.VideoFrame
{
    public class BorderedVideoFrame : VideoFrame, IBorderedVideoFrame
    {
        /// <summary>
        /// Kept as the bordered renderer type so that `DrawNc` can be called; the base constructor
        /// receives the same instance.
        /// </summary>
        private readonly IBorderedVideoFrameRenderer _renderer;

        public BorderedVideoFrame(string skinId, IGraphicControlsFactory controlsFactory, IBorderedVideoFrameRenderer renderer, IVideoData videoData) : base(skinId, controlsFactory, renderer, videoData)
        {
            _renderer = Guard.ArgumentNotNull(renderer, nameof(renderer));

            ClippingState = true;

            // A static event holds a reference to this handler, which keeps the frame reachable
            // until `Dispose` unsubscribes.
            Panomorph.PanomorphWrapper.IsStartedChanged += panomorphWrapper_IsStartedChanged;
        }

        /// <summary>
        /// Gets or sets a value indicating whether [in idle mode].
        /// </summary>
        /// <value>
        /// <c>true</c> if [in idle mode]; otherwise, <c>false</c>.
        /// </value>
        public bool IsIdleMode { get; set; }

        /// <summary>
        /// Gets the current color of the border.
        /// </summary>
        /// <returns>Border color</returns>
        public Color GetBorderColor()
        {
            Color borderColor;
            switch (StatusBorder)
            {
                case StatusBorder.Alert:
                    borderColor = BorderedStyle.AlertBorderColor;
                    break;

                case StatusBorder.Freeze:
                    borderColor = BorderedStyle.FreezeBorderColor;
                    break;

                case StatusBorder.Archive:
                    borderColor = BorderedStyle.ArchiveBorderColor;
                    break;

                case StatusBorder.Armed:
                    borderColor = BorderedStyle.ArmedBorderColor;
                    break;

                case StatusBorder.NotArmed:
                    borderColor = BorderedStyle.DisarmedBorderColor;
                    break;

                // Any `StatusBorder` value not listed above gets the disarmed color, the same as
                // `NotArmed`.
                default:
                    borderColor = BorderedStyle.DisarmedBorderColor;
                    break;
            }

            return borderColor;
        }

        /// <summary>
        /// Gets or sets the border status.
        /// </summary>
        /// <value>
        /// The border status.
        /// </value>
        public StatusBorder StatusBorder { get; set; }

        public IBorderedVideoFrameStyle BorderedStyle { get; set; }

        public IControlSelectionStyle SelectionStyle { get; set; }

        protected override void OnSkinApplied()
        {
            base.OnSkinApplied();
            // Uses the same inset on all four sides. For example, `BorderWidth` 3 leaves a 3-pixel
            // band around the content. `BorderedStyle` must be assigned before the skin is
            // applied, because it is read here without a null check.
            Padding = new Padding(BorderedStyle.BorderWidth);
        }

        protected override void OnNcDraw(IGraphics graphics)
        {
            base.OnNcDraw(graphics);
            // Runs after the base drawing, so the border is painted over whatever the base drew in
            // the non-client area.
            _renderer.DrawNc(this);
        }

        public override void Dispose()
        {
            // Unsubscribes before the base disposal, so the static event no longer references this
            // frame.
            Panomorph.PanomorphWrapper.IsStartedChanged -= panomorphWrapper_IsStartedChanged;
            base.Dispose();
        }

        public override IVideoFrameDrawingArea CreateDefaultDrawingArea()
        {
            return new BorderedVideoFrameDrawingArea(this, DigitalZoomPresenter);
        }

        private void panomorphWrapper_IsStartedChanged(object sender, EventArgs e)
        {
            // Reads the wrapper's current `IsStarted` value instead of using the event arguments.
            ZoomStrategy.SetCurrentZoomStrategy(Panomorph.PanomorphWrapper.IsStarted);
        }
    }
}
