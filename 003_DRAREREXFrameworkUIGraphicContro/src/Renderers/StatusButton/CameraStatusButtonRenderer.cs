/*
 * Renders a camera status button. When the camera is alive or loading, it draws the shared base
 * with the FPS severity on top, then detector, archive and foreground overlays; otherwise it draws
 * only a no-link image. A disabled camera sets a half-opacity tint first.
 */
using OpenTK.Graphics.OpenGL;
using DRAREREX.Framework.UI.Contracts.GraphicControls.DeviceInfo;

namespace DRAREREX.Framework.UI.GraphicControls.OpenGL.Renderers.StatusButton
{
    public class CameraStatusButtonRenderer : BaseStatusButtonRenderer, ICameraStatusButtonRenderer
    {
        public void Draw(ICameraStatusButton statusButton)
        {
            // A missing button or a missing style draws nothing.
            if (statusButton == null || statusButton.StatusButtonStyle == null)
            {
                return;
            }

            // The half-opacity tint reaches the no-link image; in the alive branch DrawBase resets
            // the colour to opaque white before drawing.
            float opacity = statusButton.InfoObject.Disabled ? 0.5f : 1.0f;
            GL.Color4(1f, 1f, 1f, opacity);

            ICameraStatusButtonStyle style = statusButton.StatusButtonStyle;
            
            if (statusButton.InfoObject.StatusInfo.IsAlive || statusButton.InfoObject.IsLoading)
            {
                // The top indicator follows the FPS severity; the bottom one is always drawn green
                // here.
                DrawBase(style, statusButton.InfoObject.FPSPercentState, StatusSeverity.Green);
                draw(statusButton.InfoObject, style);
            }
            else
            {
                DrawImage(style.NoLinkImage);
            }
        }

        private void draw(ICameraStatusInfoObject infoObject, ICameraStatusButtonStyle style)
        {
            ICameraStatusInfo statusInfo = infoObject.StatusInfo;

            // Detectors are drawn in this order, scene change, degradation, then moving, each
            // overlaying what came before.
            drawDetectorImage(statusInfo.IsSceneChangeDetectorEnabled, statusInfo.IsSceneChangeDetectorActive,
                style.ReplacementDetectorGrayImage, style.ReplacementDetectorRedImage);
            drawDetectorImage(statusInfo.IsDegradationDetectorEnabled, statusInfo.IsDegradationDetectorActive,
                style.DegradeDetectorGrayImage, style.DegradeDetectorRedImage);
            drawDetectorImage(statusInfo.IsMovingDetectorEnabled, statusInfo.IsMovingDetectorActive, style.MovingDetectorGrayImage,
                style.MovingDetectorRedImage);

            // The gray archive overlay appears only for a camera without an archive, and only when
            // the style names an image.
            if (!statusInfo.HasArchive && !string.IsNullOrEmpty(style.ArchiveGrayBackgroundImage))
            {
                DrawImage(style.ArchiveGrayBackgroundImage);
            }

            if (!string.IsNullOrEmpty(style.ForegroundImage))
            {
                DrawImage(style.ForegroundImage);
            }
        }

        /// <summary>
        /// A disabled detector shows its gray image. An enabled and active detector shows its red
        /// image. An enabled but idle detector draws nothing.
        /// </summary>
        private void drawDetectorImage(bool isEnabled, bool isActivated, string disabledImage, string activatedImage)
        {
            if (!isEnabled)
            {
                DrawImage(disabledImage);
                return;
            }

            if (isActivated)
            {
                DrawImage(activatedImage);
            }
        }
    }
}
