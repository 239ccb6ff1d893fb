/*
 * Describes how to draw a polyline, or a filled polygon when fill settings are given: line width,
 * color and style, plus optional fill color and style. The id, visualization id and type strings
 * are stored only for the HelpText description, which lists every setting.
 */
using System;
using System.Drawing;
using DRAREREX.Framework.Utility.CustomUIA;

namespace DRAREREX.BusinessLayer.Contracts.Visualization
{
    /// <summary>
    /// Multi-Point visualization
    /// </summary>
    public class PolylineVisualization : IUIAHelpTextSupport
    {
        /// <summary>
        /// These three values are read only by HelpText.
        /// </summary>
        readonly string _id;
        readonly string _visualizationId;
        readonly string _type;

        /// <summary>
        /// Polyline width
        /// </summary>
        public int Width { get; }

        /// <summary>
        /// Polyline color
        /// </summary>
        public Color Color { get; }

        /// <summary>
        /// Polyline line style
        /// </summary>
        public EPolylineStyles Style { get; }

        /// <summary>
        /// Polygon fill color
        /// </summary>
        public Color FillColor { get; }

        /// <summary>
        /// Polygon fill style
        /// </summary>
        public EPolylineStyles FillStyle { get; }

        /// <summary>
        /// Class instance description
        /// </summary>
        public HelpText HelpText
        {
            // A new HelpText is built on every read, so changes to it are not kept.
            get
            {
                var res = new HelpText();
                res.AddValue("Id", _id);
                res.AddValue("VisualizationId", _visualizationId);
                res.AddValue("Type", _type);
                res.AddValue(nameof(Width), Width);
                res.AddValue(nameof(Color), Color);
                // Both styles are written as their enum names, not their numbers.
                res.AddValue(nameof(Style), Style.ToString());
                res.AddValue(nameof(FillColor), FillColor);
                res.AddValue(nameof(FillStyle), FillStyle.ToString());
                return res;
            }
        }

        /// <summary>
        /// Constructor for polyline visualization
        /// </summary>
        public PolylineVisualization(string id, string visualizationId, string type, int width, Color color,
            EPolylineStyles style = EPolylineStyles.Solid)
        {
            // The polyline form leaves FillColor as default(Color), which is Color.Empty, and
            // FillStyle as the enum's zero value.
            _id = id;
            _visualizationId = visualizationId;
            _type = type;
            Width = width;
            Color = color;
            Style = style;
        }

        /// <summary>
        /// Constructor for polygon visualization
        /// </summary>
        public PolylineVisualization(string id, string visualizationId, string type, int width, Color color,
            EPolylineStyles style, Color fillColor, EPolylineStyles fillStyle) :
            this(id, visualizationId, type, width, color, style)
        {
            // Fill settings are set after the chained constructor has stored the line settings.
            FillColor = fillColor;
            FillStyle = fillStyle;
        }
    }
}
