// Stand-in for System.Web.DataVisualization (the ASP.NET chart control), which Mono lacks: the members the report
// plug-ins call. A chart keeps its areas, series, legends and titles and draws them as a plain picture.
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Web.UI.WebControls;

namespace System.Web.UI.DataVisualization.Charting
{
    public enum SeriesChartType { Point, FastPoint, Bubble, Line, Spline, StepLine, FastLine, Bar, StackedBar, StackedBar100, Column, StackedColumn, StackedColumn100, Area, SplineArea, StackedArea, StackedArea100, Pie, Doughnut, Stock, Candlestick, Range, SplineRange, RangeBar, RangeColumn, Radar, Polar, ErrorBar, BoxPlot, Renko, ThreeLineBreak, Kagi, PointAndFigure, Funnel, Pyramid }
    public enum ChartImageFormat { Jpeg, Png, Bmp, Tiff, Gif, Emf, EmfDual, EmfPlus }
    public enum DateTimeIntervalType { Auto, Number, Years, Months, Weeks, Days, Hours, Minutes, Seconds, Milliseconds, NotSet }
    public enum ChartValueType { Auto, Double, Single, Int32, Int64, UInt32, UInt64, String, DateTime, Date, Time, DateTimeOffset }
    public enum Docking { Top, Right, Bottom, Left }
    public enum IntervalAutoMode { FixedCount, VariableCount }
    [Flags]
    public enum AntiAliasingStyles { None = 0, Text = 1, Graphics = 2, All = 3 }
    public enum GradientStyle { None, LeftRight, TopBottom, Center, DiagonalLeft, DiagonalRight, HorizontalCenter, VerticalCenter }
    public enum ChartDashStyle { NotSet, Dash, DashDot, DashDotDot, Dot, Solid }

    public abstract class ChartElement
    {
    }

    public abstract class ChartNamedElement : ChartElement
    {
        public string Name { get; set; }
    }

    public abstract class ChartElementCollection<T> : Collection<T>
    {
    }

    public abstract class ChartNamedElementCollection<T> : ChartElementCollection<T> where T : ChartNamedElement
    {
        public T this[string name]
        {
            get { return this.First(e => e.Name == name); }
        }
    }

    public class ChartAreaCollection : ChartNamedElementCollection<ChartArea> { }
    public class SeriesCollection : ChartNamedElementCollection<Series> { }
    public class LegendCollection : ChartNamedElementCollection<Legend> { }

    public class TitleCollection : ChartNamedElementCollection<Title>
    {
        public Title Add(string text)
        {
            var title = new Title { Text = text };
            Add(title);
            return title;
        }
    }

    public class Grid
    {
        public Color LineColor { get; set; }
    }

    public class LabelStyle
    {
        public int Angle { get; set; }
        public string Format { get; set; }
    }

    public class Axis
    {
        private readonly LabelStyle _labelStyle = new LabelStyle();
        private readonly Grid _majorGrid = new Grid { LineColor = Color.Black };

        public LabelStyle LabelStyle { get { return _labelStyle; } }
        public Grid MajorGrid { get { return _majorGrid; } }
        public double Interval { get; set; }
        public IntervalAutoMode IntervalAutoMode { get; set; }
        public double IntervalOffset { get; set; }
        public DateTimeIntervalType IntervalType { get; set; }
        public bool IsLabelAutoFit { get; set; }
        public int LabelAutoFitMaxFontSize { get; set; }
        public double Maximum { get; set; } = double.NaN;
        public string Title { get; set; }
        public Font TitleFont { get; set; }
    }

    public class ChartArea : ChartNamedElement
    {
        private readonly Axis _axisX = new Axis();
        private readonly Axis _axisY = new Axis();

        public Axis AxisX { get { return _axisX; } }
        public Axis AxisY { get { return _axisY; } }
        public Color BackColor { get; set; }
        public GradientStyle BackGradientStyle { get; set; }
        public Color BackSecondaryColor { get; set; }
    }

    public class Legend : ChartNamedElement
    {
        public Legend()
        {
        }

        public Legend(string name)
        {
            Name = name;
        }

        public StringAlignment Alignment { get; set; }
        public Color BackColor { get; set; }
        public GradientStyle BackGradientStyle { get; set; }
        public Color BackSecondaryColor { get; set; }
        public Color BorderColor { get; set; }
        public ChartDashStyle BorderDashStyle { get; set; }
        public int BorderWidth { get; set; }
        public Docking Docking { get; set; }
        public Font Font { get; set; }
        public float MaximumAutoSize { get; set; }
    }

    public class Title : ChartNamedElement
    {
        public Docking Docking { get; set; }
        public Font Font { get; set; }
        public string Text { get; set; }
    }

    public class DataPointCustomProperties : ChartNamedElement
    {
        public int BorderWidth { get; set; }
        public Color Color { get; set; }
        public bool IsVisibleInLegend { get; set; } = true;
        public string LegendText { get; set; }
        // The PeopleCounter plug-in's gender charts set a point's label; the picture draws none.
        public bool IsValueShownAsLabel { get; set; }
        public Font Font { get; set; }
        public string Label { get; set; }
    }

    public class DataPoint : DataPointCustomProperties
    {
        public double XValue { get; set; }
        public double[] YValues { get; set; } = new double[1];
        public bool IsEmpty { get; set; }

        public void SetValueXY(object xValue, params object[] yValue)
        {
            XValue = toDouble(xValue);
            YValues = yValue.Select(toDouble).ToArray();
        }

        internal static double toDouble(object value)
        {
            return value is DateTime ? ((DateTime)value).ToOADate() : Convert.ToDouble(value);
        }
    }

    public class DataPointCollection : ChartElementCollection<DataPoint>
    {
        public int AddXY(object xValue, params object[] yValue)
        {
            var point = new DataPoint();
            point.SetValueXY(xValue, yValue);
            Add(point);
            return Count - 1;
        }
    }

    public class Series : DataPointCustomProperties
    {
        private readonly DataPointCollection _points = new DataPointCollection();

        public Series()
        {
        }

        public Series(string name)
        {
            Name = name;
        }

        public DataPointCollection Points { get { return _points; } }
        public SeriesChartType ChartType { get; set; } = SeriesChartType.Column;
        public string Legend { get; set; }
        public ChartValueType XValueType { get; set; }
        public ChartValueType YValueType { get; set; }
    }

    /// <summary>
    /// The chart: draws its titles, the first area's axes with each series (lines for the line types, columns for the
    /// rest) and a legend of the series' names.
    /// </summary>
    public class Chart : WebControl
    {
        private static readonly Color[] Palette = { Color.SteelBlue, Color.OrangeRed, Color.SeaGreen, Color.Goldenrod, Color.MediumPurple, Color.SaddleBrown };
        private readonly ChartAreaCollection _chartAreas = new ChartAreaCollection();
        private readonly SeriesCollection _series = new SeriesCollection();
        private readonly LegendCollection _legends = new LegendCollection();
        private readonly TitleCollection _titles = new TitleCollection();

        public ChartAreaCollection ChartAreas { get { return _chartAreas; } }
        public SeriesCollection Series { get { return _series; } }
        public LegendCollection Legends { get { return _legends; } }
        public TitleCollection Titles { get { return _titles; } }
        public string AlternateText { get; set; }
        public AntiAliasingStyles AntiAliasing { get; set; }

        public void SaveImage(Stream imageStream, ChartImageFormat format)
        {
            int width = Width.IsEmpty ? 300 : (int)Width.Value, height = Height.IsEmpty ? 300 : (int)Height.Value;
            using (var bitmap = new Bitmap(width, height))
            using (var g = Graphics.FromImage(bitmap))
            using (var font = new Font(FontFamily.GenericSansSerif, 9))
            {
                g.Clear(Color.White);
                float top = 4;
                foreach (var title in _titles)
                {
                    g.DrawString(title.Text ?? string.Empty, title.Font ?? font, Brushes.Black, 4, top);
                    top += (title.Font ?? font).GetHeight(g) + 2;
                }
                var shown = _series.Where(s => s.IsVisibleInLegend).ToList();
                var plot = new RectangleF(40, top + 4, width - 50, height - top - 30 - 16 * shown.Count);
                g.DrawRectangle(Pens.Black, plot.X, plot.Y, plot.Width, plot.Height);
                var points = _series.SelectMany(s => s.Points).Where(p => !p.IsEmpty).ToList();
                if (points.Count > 0 && plot.Width > 0 && plot.Height > 0)
                {
                    double minX = points.Min(p => p.XValue), maxX = points.Max(p => p.XValue);
                    double maxY = Math.Max(points.Max(p => p.YValues[0]), 0) + 1;
                    Func<double, float> x = v => plot.X + (float)((v - minX) / Math.Max(maxX - minX, 1) * (plot.Width - 10)) + 5;
                    Func<double, float> y = v => plot.Bottom - (float)(v / maxY * plot.Height);
                    g.DrawString(maxY.ToString("0"), font, Brushes.Black, 2, plot.Y);
                    for (int i = 0; i < _series.Count; i++)
                    {
                        var series = _series[i];
                        var color = series.Color.IsEmpty ? Palette[i % Palette.Length] : series.Color;
                        var seriesPoints = series.Points.Where(p => !p.IsEmpty).OrderBy(p => p.XValue).ToList();
                        bool line = series.ChartType == SeriesChartType.Line || series.ChartType == SeriesChartType.FastLine
                                    || series.ChartType == SeriesChartType.Spline || series.ChartType == SeriesChartType.StepLine;
                        using (var pen = new Pen(color, Math.Max(series.BorderWidth, 1)))
                        using (var brush = new SolidBrush(color))
                        {
                            if (line && seriesPoints.Count > 1)
                                g.DrawLines(pen, seriesPoints.Select(p => new PointF(x(p.XValue), y(p.YValues[0]))).ToArray());
                            else
                                foreach (var p in seriesPoints)
                                    g.FillRectangle(brush, x(p.XValue) - 2 + 4 * i, y(Math.Max(p.YValues[0], 0)), 4, plot.Bottom - y(Math.Max(p.YValues[0], 0)));
                        }
                    }
                }
                float legendTop = plot.Bottom + 6;
                for (int i = 0; i < shown.Count; i++)
                {
                    var color = shown[i].Color.IsEmpty ? Palette[_series.IndexOf(shown[i]) % Palette.Length] : shown[i].Color;
                    using (var brush = new SolidBrush(color))
                        g.FillRectangle(brush, 40, legendTop + 16 * i + 3, 10, 10);
                    g.DrawString(shown[i].LegendText ?? shown[i].Name ?? string.Empty, font, Brushes.Black, 54, legendTop + 16 * i);
                }
                bitmap.Save(imageStream, imageFormat(format));
            }
        }

        private static ImageFormat imageFormat(ChartImageFormat format)
        {
            switch (format)
            {
                case ChartImageFormat.Jpeg: return ImageFormat.Jpeg;
                case ChartImageFormat.Bmp: return ImageFormat.Bmp;
                case ChartImageFormat.Gif: return ImageFormat.Gif;
                case ChartImageFormat.Tiff: return ImageFormat.Tiff;
                default: return ImageFormat.Png;
            }
        }
    }
}
