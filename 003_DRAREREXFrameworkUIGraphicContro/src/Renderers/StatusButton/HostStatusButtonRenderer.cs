/*
 * Draws a host status button from layered images. When the host is alive or loading, it draws the
 * base with CPU and disk severities, an outer ring filled in red and yellow by degree, a middle
 * image chosen by network severity and, when power severity is above Ok, a power badge in the
 * corner. Otherwise it draws a no-link image. Partial ring arcs are cut from the ring images as
 * convex polygons whose corners are given relative to the image, from 0 to 1. Those same points
 * serve both for placement and for texture mapping.
 */
using System.Collections.Generic;
using System.Drawing;

using DRAREREX.Framework.UI.Contracts.GraphicControls.DeviceInfo;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.OpenGL.Renderers.StatusButton
{
    /// <summary>
    /// Класс для отображения хостового статус-бара.
    /// </summary>
    public class HostStatusButtonRenderer : BaseStatusButtonRenderer, IHostStatusButtonRenderer
    {
        /// <summary>
        /// Отобразить хостовый статус-бар.
        /// </summary>
        /// <param name="statusButton">Объект хостового статус-бара.</param>
        public void Draw(IHostStatusButton statusButton)
        {
            // Nothing is drawn when the button or its style is missing.
            if (statusButton?.StatusButtonStyle is null)
            {
                return;
            }

            // An absent host gets alpha 0.5 in the OpenGL colour set before any image is drawn.
            float transparency = statusButton.InfoObject.IsAbsent ? 0.5f : 1.0f;
            OpenTK.Graphics.OpenGL.GL.Color4(1.0f, 1.0f, 1.0f, transparency);
            
            IHostStatusButtonStyle style = statusButton.StatusButtonStyle;
            if (statusButton.InfoObject.IsAlive || statusButton.InfoObject.IsLoading)
            {
                DrawBase(style, statusButton.InfoObject.CPUSeverity, statusButton.InfoObject.HDDSeverity);
                draw(statusButton.InfoObject, style);
            }
            else
            {
                DrawImage(style.NoLinkImage);
            }
        }

        private void draw(IHostStatusInfoObject infoObject, IHostStatusButtonStyle style)
        {
            float redFill = infoObject.RoundRedFillDegree;
            float yellowFill = infoObject.RoundYellowFillDegree;
            // The ring is drawn only when some fill is present. Above 359 degrees a colour counts
            // as a full ring and its whole image is used, with red taking precedence over yellow.
            if (redFill > 0 || yellowFill > 0)
            {
                if (redFill > 359)
                {
                    DrawImage(style.AdditionalRoundImageRed);
                }
                else if (yellowFill > 359)
                {
                    DrawImage(style.AdditionalRoundImageYellow);
                }
                else
                {
                    // Yellow is drawn first over the combined angle, then red over it from the
                    // same start, so yellow shows only beyond the red part: red 90 and yellow 45
                    // leave yellow visible from 90 to 135 degrees. Both angles are truncated to
                    // whole degrees.
                    float overallDegree = redFill + yellowFill;
                    if (overallDegree > 360)
                    {
                        overallDegree = 360 - redFill;
                    }
                    drawCustomArc(style.AdditionalRoundImageYellow, (int)overallDegree);
                    drawCustomArc(style.AdditionalRoundImageRed, (int)redFill);
                }
            }

            DrawImageBy(style.MiddleImageRed, style.MiddleImageYellow, style.MiddleImageGreen, infoObject.NetSeverity);

            if (infoObject.PowerSeverity > StatusSeverity.Ok)
            {
                var backgroundSize = ResourceManager.GetResourceSize(style.BackgroundImage);
                var imgPower = CreateExpiringTextureFromResource(style.PowerStatusImage);
                Size imgSize = imgPower.OriginalImageSize;
                // The power image sits in the bottom-right corner of the background: a 64x64
                // background and a 16x16 image put it at (48, 48).
                imgPower.Draw(new Rectangle(backgroundSize.Width - imgSize.Width, backgroundSize.Height - imgSize.Height,
                                            imgPower.OriginalImageSize.Width, imgPower.OriginalImageSize.Height));
            }
        }

        private void drawCustomArc(string imageName, int degreeFillValue)
        {
            // The arc is split at 180 degrees. The right half covers 0 to 180 and the left half
            // the rest; the left half yields null below 180, which draws nothing.
            drawPolygonByRelativePoints(imageName, calculateRightArcPart(degreeFillValue));
            drawPolygonByRelativePoints(imageName, calculateLeftArcPart(degreeFillValue));
        }

        private IList<PointF> calculateRightArcPart(int degreeFillValue)
        {
            // The right half never goes past 180 degrees, so larger values fill it completely.
            int degree = degreeFillValue;
            if (degree > 180)
            {
                degree = 180;
            }

            var coords = new List<PointF>();
            // The polygon is a fan from the image centre. It starts at the top middle and moves
            // toward the right edge first, and each boundary point is where the angle's ray meets
            // the image edge.
            coords.Add(new PointF(0.5f, 0.5f));
            coords.Add(new PointF(0.5f, 0));
            if (degreeFillValue <= 45)
            {
                // Up to 45 degrees the ray meets the top edge: 30 degrees gives x = 0.5 + 0.5·tan
                // 30° ≈ 0.79.
                coords.Add(new PointF((float)(0.5f + 0.5f * global::System.Math.Tan(MathHelper.ConvertDegreesToRadians(degree))), 0));
            }
            if (degreeFillValue > 45)
            {
                coords.Add(new PointF(1.0f, 0));
                if (degreeFillValue <= 135)
                {
                    // Between 45 and 135 degrees the top-right corner is included and the ray
                    // meets the right edge; 90 degrees gives y = 0.5.
                    coords.Add(new PointF(1.0f, (float)(0.5f + 0.5f * global::System.Math.Tan(MathHelper.ConvertDegreesToRadians(degree - 90)))));
                }
            }
            if (degreeFillValue > 135)
            {
                coords.Add(new PointF(1.0f, 1.0f));
                // Beyond 135 degrees the bottom-right corner is added and the ray meets the bottom
                // edge; at 180 the point is the bottom middle, (0.5, 1).
                coords.Add(new PointF((float)(0.5f + 0.5f * global::System.Math.Tan(MathHelper.ConvertDegreesToRadians(180 - degree))), 1.0f));
            }

            return coords;
        }

        private IList<PointF> calculateLeftArcPart(int degreeFillValue)
        {
            // The left half mirrors the right. It starts at the bottom middle and uses angles
            // measured from 180.
            if (degreeFillValue < 180)
            {
                return null;
            }

            var coords = new List<PointF>();
            coords.Add(new PointF(0.5f, 0.5f));
            coords.Add(new PointF(0.5f, 1));
            if (degreeFillValue <= 225)
            {
                coords.Add(new PointF((float)(0.5f - 0.5f * global::System.Math.Tan(MathHelper.ConvertDegreesToRadians(degreeFillValue - 180))), 1));
            }
            if (degreeFillValue > 225)
            {
                coords.Add(new PointF(0, 1));
                if (degreeFillValue <= 315)
                {
                    // At 270 degrees the left-edge point is (0, 0.5). Beyond 315 the top-left
                    // corner is added, and at 360 the fan closes at the top middle.
                    coords.Add(new PointF(0, (float)(0.5f - 0.5f * global::System.Math.Tan(MathHelper.ConvertDegreesToRadians(degreeFillValue - 270)))));
                }
            }
            if (degreeFillValue > 315)
            {
                coords.Add(new PointF(0, 0));
                coords.Add(new PointF((float)(0.5f - 0.5f * global::System.Math.Tan(MathHelper.ConvertDegreesToRadians(360 - degreeFillValue))), 0));
            }

            return coords;
        }

        /// <summary>
        /// Отрисовка полигона по списку точек.
        /// </summary>
        /// <param name="imageName">Имя изображения.</param>
        /// <param name="relativeCoords">Список точек относительных координат полигона.</param>
        private void drawPolygonByRelativePoints(string imageName, IList<PointF> relativeCoords)
        {
            if (relativeCoords == null || relativeCoords.Count == 0)
            {
                return;
            }

            var texture = CreateExpiringTextureFromResource(imageName);
            Size imageSize = texture.OriginalImageSize;

            IList<Point> controlCoords = new List<Point>();
            IList<PointF> texCoords = new List<PointF>();
            foreach (var pt in relativeCoords)
            {
                // Pixel positions are the relative points scaled by the image size and truncated.
                // The same relative points serve as texture coordinates, so the polygon shows the
                // matching part of the image in place.
                controlCoords.Add(new Point((int)(pt.X * imageSize.Width), (int)(pt.Y * imageSize.Height)));
                texCoords.Add(pt);
            }
            texture.DrawConvexPolygon(controlCoords, texCoords);
        }
    }
}
