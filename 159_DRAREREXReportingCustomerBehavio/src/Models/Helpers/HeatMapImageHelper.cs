using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using DRAREREX.Intellect.CustomerBehavior.Models;

namespace DRAREREX.Reporting.CustomerBehaviorPlugin.Models.Helpers
{
    /// <summary>
    /// Draws the heat-map reports' pictures: a detector's averaged cells (0..100 each, row by row) as coloured
    /// squares, the colour legend, and the zones' outlines over the detector's snapshot.
    /// </summary>
    public static class HeatMapImageHelper
    {
        public class DrawableZone
        {
            public string Title { get; set; }
            public Color Color { get; set; }
            /// <summary>Outline of the zone, in fractions (0..1) of the picture's width and height.</summary>
            public Point2[] Points { get; set; }
        }

        /// <summary>Colour of a value 0..100 on the scale blue (cold) - green - yellow - red (hot).</summary>
        public static Color GetColor(int value)
        {
            var t = Math.Max(0, Math.Min(100, value)) / 100.0;
            var hue = 240.0 * (1 - t);
            return fromHue(hue);
        }

        /// <summary>The value 0..100 after the chosen transformation, which stretches the low or the high values.</summary>
        public static int Transform(DataTransformationFunction function, int value)
        {
            var t = Math.Max(0, Math.Min(100, value)) / 100.0;
            switch (function)
            {
                case DataTransformationFunction.InQuad: t = t * t; break;
                case DataTransformationFunction.OutQuad: t = t * (2 - t); break;
                case DataTransformationFunction.InOutQuad: t = t < 0.5 ? 2 * t * t : -1 + (4 - 2 * t) * t; break;
                case DataTransformationFunction.InCubic: t = t * t * t; break;
                case DataTransformationFunction.OutCubic: t = Math.Pow(t - 1, 3) + 1; break;
                case DataTransformationFunction.InOutCubic: t = t < 0.5 ? 4 * t * t * t : (t - 1) * (2 * t - 2) * (2 * t - 2) + 1; break;
            }
            return (int)Math.Round(t * 100);
        }

        /// <summary>The detector's cells (width x height, row by row) as a half-transparent picture; a zero cell stays clear.</summary>
        public static Image ToHeatMapImage(byte[] values, DataTransformationFunction function, int width, int height)
        {
            var bitmap = new Bitmap(width, height);
            for (var i = 0; i < Math.Min(values.Length, width * height); i++)
            {
                if (values[i] == 0)
                    continue;
                bitmap.SetPixel(i % width, i / width, Color.FromArgb(128, GetColor(Transform(function, values[i]))));
            }
            return bitmap;
        }

        /// <summary>The colour scale from 0 to 100 after the transformation, width pixels wide.</summary>
        public static Image Legend(DataTransformationFunction function, int width)
        {
            var bitmap = new Bitmap(width, 20);
            using (var graphics = Graphics.FromImage(bitmap))
            {
                for (var x = 0; x < width; x++)
                    using (var pen = new Pen(GetColor(Transform(function, x * 100 / Math.Max(1, width - 1)))))
                        graphics.DrawLine(pen, x, 0, x, bitmap.Height);
            }
            return bitmap;
        }

        /// <summary>Outlines each zone over the picture in its colour, with its title at its first point.</summary>
        public static Image DrawZones(Image image, List<DrawableZone> zones)
        {
            using (var graphics = Graphics.FromImage(image))
            using (var font = new Font(FontFamily.GenericSansSerif, 10))
            {
                graphics.SmoothingMode = SmoothingMode.AntiAlias;
                foreach (var zone in zones.Where(z => z.Points != null && z.Points.Length > 1))
                {
                    var points = zone.Points.Select(p => new PointF(p.X * image.Width, p.Y * image.Height)).ToArray();
                    using (var pen = new Pen(zone.Color, 2))
                    using (var brush = new SolidBrush(zone.Color))
                    {
                        graphics.DrawPolygon(pen, points);
                        graphics.DrawString(zone.Title, font, brush, points[0]);
                    }
                }
            }
            return image;
        }

        private static Color fromHue(double hue)
        {
            var x = 1 - Math.Abs(hue / 60 % 2 - 1);
            double r, g, b;
            if (hue < 60) { r = 1; g = x; b = 0; }
            else if (hue < 120) { r = x; g = 1; b = 0; }
            else if (hue < 180) { r = 0; g = 1; b = x; }
            else { r = 0; g = x; b = 1; }
            return Color.FromArgb((int)(r * 255), (int)(g * 255), (int)(b * 255));
        }
    }

    /// <summary>Picture steps of the heat-map report: decoding a snapshot, scaling, laying one picture over another.</summary>
    public static class ImageHelper
    {
        /// <summary>The snapshot's picture, or a copy of the given default where there is none or it can't be read.</summary>
        public static Image ToImage(byte[] snapshot, Image defaultImage)
        {
            try
            {
                if (snapshot != null && snapshot.Length > 0)
                    using (var stream = new System.IO.MemoryStream(snapshot))
                    using (var image = Image.FromStream(stream))
                        return new Bitmap(image);
            }
            catch (ArgumentException)
            {
            }
            return new Bitmap(defaultImage);
        }

        /// <summary>The picture scaled to the given width, keeping its proportions.</summary>
        public static Image Enlarge(Image image, int width)
        {
            var height = Math.Max(1, image.Height * width / Math.Max(1, image.Width));
            return new Bitmap(image, width, height);
        }

        /// <summary>The background with the overlay stretched over all of it.</summary>
        public static Image Join(Image background, Image overlay)
        {
            var result = new Bitmap(background);
            using (var graphics = Graphics.FromImage(result))
            {
                graphics.InterpolationMode = InterpolationMode.NearestNeighbor;
                graphics.DrawImage(overlay, new Rectangle(0, 0, result.Width, result.Height));
            }
            return result;
        }
    }
}
