/*
 * Draws a counter chart with OpenGL immediate mode. It draws a step-shaped area and line, square
 * nodes, time labels on every other point and count labels at the main Y separators, then a
 * selection marker. Draw stores the chart in _chart, and every private method reads it from there.
 * Points are walked newest first, with slot indices counting down from VisiblePointCount - 1.
 * Every text label is drawn by uploading a bitmap into one lazily created texture and drawing it.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Chart;
using DRAREREX.Framework.UI.Utility.Theme;
using OpenTK.Graphics.OpenGL;

namespace DRAREREX.Framework.UI.GraphicControls.OpenGL.Renderers.Chart
{
    public class CounterBoardChartRenderer : GraphicControlRenderer, ICounterBoardChartRenderer
    {
        private ICounterBoardChart _chart;
        /// <summary>
        /// A single texture is shared by all labels and reloaded before each one is drawn.
        /// </summary>
        private ITexture _timeTexture;

        private ITexture timeTexture
        {
            get { return _timeTexture ?? (_timeTexture = CreateTexture()); }
        }

        public void Draw(ICounterBoardChart chart)
        {
            // Without a style, nothing is drawn and the previously stored chart stays in _chart.
            if (chart.Style == null)
            {
                return;
            }
            _chart = chart;
            drawChart();
        }

        public Size GetSize(ICounterBoardChart chart, string text)
        {
            if (chart.Style != null)
            {
                return MeasureText(text, chart.Style.Font, chart.Style.TextFormat);
            }
            return Size.Empty;
        }

        private int eventsPerMainLineForChart
        {
            // Rounds up the maximum value divided by the number of main separators. For example, a
            // maximum of 10 with 4 separators gives ceil(2.5) = 3 events per main line.
            get { return (int)Math.Ceiling(_chart.MaxPointValue/(float)_chart.Background.MainYSeparatorLocation.Count()); }
        }

        private float eventHeightForChart
        {
            // Pixels per event. With YOffset 20 and 3 events per main line, this gives 40/3 ≈
            // 13.33. A zero divisor yields 0 instead of dividing.
            get { return eventsPerMainLineForChart == 0 ? 0 : 2f*_chart.Background.Style.YOffset/eventsPerMainLineForChart; }
        }

        private void drawChart()
        {
            // Count.Value is dereferenced in every drawing pass, so a chart with any null count is
            // skipped entirely.
            if (_chart.Points.Count <= 0 || _chart.Points.Any(point => point.Count == null))
            {
                return;
            }

            var legendElementsOffset = _chart.Background.Location.X;

            OpenGLHelper.DisableTexture2D();
            
            // Later passes draw over earlier ones, which puts the selection on top.
            drawMainLine();
            drawAdditionalLine();
            drawNodes();
            drawTime();
            drawEventsCount();
            drawSelection(legendElementsOffset);

            OpenGLHelper.EnableTexture2D();
        }

        private void drawSelection(int x)
        {
            if (_chart.SelectedPoint == null)
            {
                return;
            }

            // Every point is scanned and matched by Time. If several points share a time, the last
            // match in reversed order sets the positions.
            int counter = _chart.VisiblePointCount - 1;
            int selectedPositionX = -1;
            int prevPositionX = -1;
            var selectedPoint = _chart.SelectedPoint;
            foreach (ChartPoint chartPoint in _chart.Points.Reverse())
            {
                if (chartPoint.Time == selectedPoint.Time)
                {
                    selectedPoint = chartPoint;
                    // The +2 lines the selection up with the x positions the line and area passes
                    // use.
                    selectedPositionX = _chart.Background.Location.X + counter*_chart.Background.Style.XOffset + 2;
                    if (counter > 0)
                    {
                        prevPositionX = _chart.Background.Location.X + (counter - 1)*_chart.Background.Style.XOffset + 2;
                    }
                }
                counter--;
            }

            if (selectedPositionX == -1)
            {
                return;
            }

            GL.Color4(1f, 1f, 1f, 1f);
            ITexture line = CreateTextureFromResource(_chart.Style.SelectedPointLineImage, false, false);
            // A point in slot 0 has no left neighbour, so the line image is centred on the point.
            // Otherwise it stretches from the previous slot. For example, with Location.X 0 and
            // XOffset 10 at slot 3, it runs from 22 to 32 plus the image width.
            if (prevPositionX == -1)
            {
                line.Draw(new Rectangle(selectedPositionX - line.OriginalImageSize.Width/2, 0, line.OriginalImageSize.Width,
                                       _chart.Height - _chart.Background.Style.YOffset));
            }
            else
            {
                line.Draw(new Rectangle(prevPositionX - line.OriginalImageSize.Width/2, 0, (selectedPositionX - prevPositionX) + line.OriginalImageSize.Width,
                                       _chart.Height - _chart.Background.Style.YOffset));
            }

            var selectMark = CreateTextureFromResource(_chart.Style.SelectedPointMarkImage, false, false);
            selectMark.Draw(new Rectangle(selectedPositionX - selectMark.OriginalImageSize.Width / 2,
                                          _chart.Height - selectMark.OriginalImageSize.Height + 1,
                                          selectMark.OriginalImageSize.Width, selectMark.OriginalImageSize.Height));
            // The time label is centred under the mark, and the count is placed to its right and
            // higher up.
            drawText(selectedPoint.Text, _chart.Style.SelectionTimeFont, _chart.Style.SelectionTimeTextColor,
                            _chart.Style.TextFormat,
                            new Point(selectedPositionX, _chart.Height + _chart.Style.VerticalTextPadding - selectMark.OriginalImageSize.Height/2),
                            true);
            drawText(selectedPoint.Count.ToString(), _chart.Style.SelectionCounterFont, _chart.Style.ChartColor, _chart.Style.TextFormat,
                         new Point(selectedPositionX + 5, _chart.Height + _chart.Style.VerticalTextPadding - 2 * selectMark.OriginalImageSize.Height));
        }

        private void drawEventsCount()
        {
            GL.Color4(_chart.Style.TextColor);

            var textOffset = _chart.Background.Location.X + 1;

            // Labels start at one step. With 3 events per main line, the separators read 3, 6, 9
            // and so on.
            int separatorValue = 1;
            foreach (int separatorPosition in _chart.Background.MainYSeparatorLocation)
            {
                int countValue = eventsPerMainLineForChart * separatorValue;
                var countText = countValue.ToString();
                Size size = MeasureText(countText, _chart.Style.Font, _chart.Style.TextFormat);
                using (IBitmapWrapper textBitmap = TextureManager.CreateTextImage(countText, size, _chart.Style.Font, _chart.Style.TextFormat))
                {
                    timeTexture.LoadImage(textBitmap);
                    // Each label is right-aligned to the chart's left edge plus one pixel and
                    // centred vertically on its separator.
                    timeTexture.Draw(new Rectangle(textOffset - size.Width, separatorPosition - size.Height / 2, size.Width, size.Height));
                    separatorValue++;
                }
            }
        }

        private void drawTime()
        {
            GL.Color4(_chart.Style.TextColor);

            var timeTextY = _chart.Background.Height + _chart.Style.VerticalTextPadding;

            int counter = _chart.VisiblePointCount - 1;
            // The flag alternates, so the newest point and every second one after it get a label.
            // Slot 0 is never labelled, and labels whose x is negative are skipped.
            bool separator = true;
            foreach (ChartPoint chartPoint in _chart.Points.Reverse())
            {
                if(separator && counter != 0)
                {
                    var text = chartPoint.Text;
                    Size size = MeasureText(text, _chart.Style.Font, _chart.Style.TextFormat);
                    using (IBitmapWrapper textBitmap = TextureManager.CreateTextImage(text, size, _chart.Style.Font, _chart.Style.TextFormat))
                    {
                        timeTexture.LoadImage(textBitmap);
                        int textX = _chart.Background.Location.X + counter*_chart.Background.Style.XOffset;
                        if (textX >= 0)
                        {
                            timeTexture.Draw(new Rectangle(textX - size.Width/2, timeTextY, size.Width, size.Height));
                        }
                    }
                }
                separator = !separator;
                counter--;
            }
        }

        /// <summary>
        /// Рисует узлы линейного графика
        /// </summary>
        private void drawNodes()
        {
            GL.Color4(_chart.Style.ChartColor);
            GL.Disable(EnableCap.Texture2D);

            float eventHeight = eventHeightForChart;
            int counter = _chart.VisiblePointCount - 1;
            foreach (ChartPoint chartPoint in _chart.Points.Reverse())
            {
                // Worked example: bottom 200, count 5 and 13.33 pixels per event give 200 - 66.67
                // + 0.4 = 133.73. That truncates to 133, and the -1 makes it 132.
                int y = (int)(_chart.Background.Bounds.Bottom - chartPoint.Count.Value * eventHeight + 0.4f) - 1;
                int x = _chart.Background.Location.X + counter*_chart.Background.Style.XOffset;

                GL.Rect(x, y, x + _chart.Style.NodePointWidth, y + _chart.Style.NodePointWidth);
                counter--;
                // Stops after slot 0, so points beyond VisiblePointCount are not drawn.
                if (counter < 0)
                {
                    break;
                }
            }

            GL.Enable(EnableCap.Texture2D);
        }

        private void drawAdditionalLine()
        {
            GL.Color4(_chart.Style.ChartAdditionalColor);
            GL.LineWidth(_chart.Style.LineAdditionalWidth);

            // For each older point, the previous (newer) point's height is first repeated at the
            // older point's x. Each gap between neighbours is therefore filled down to startY at
            // the height of its right-hand point, giving a step shape.
            GL.Begin(BeginMode.TriangleStrip);

            float eventHeight = eventHeightForChart;
            int counter = _chart.VisiblePointCount - 1;
            int? prevY = null;
            var startY = (int)(_chart.Background.Bounds.Bottom + 0.4f);
            foreach (ChartPoint chartPoint in _chart.Points.Reverse())
            {
                double x = _chart.Background.Location.X + counter * _chart.Background.Style.XOffset + 2 + 0.4f;
                var y = (int)(_chart.Background.Bounds.Bottom - chartPoint.Count.Value * eventHeight + 0.4f);

                if (prevY != null)
                {
                    GL.Vertex2(x, startY);
                    GL.Vertex2(x, prevY.Value);
                }
                GL.Vertex2(x, startY);
                GL.Vertex2(x, y);

                counter--;
                if(counter < 0)
                {
                    break;
                }

                prevY = y;
            }

            GL.End();

            // Restores the default line width after this pass.
            GL.LineWidth(1);
        }

        private void drawMainLine()
        {
            GL.Color4(_chart.Style.ChartColor);
            GL.LineWidth(_chart.Style.LineWidth);

            // Repeating the previous y at the new x makes each step a horizontal segment followed
            // by a vertical one.
            GL.Begin(BeginMode.LineStrip);

            float eventHeight = eventHeightForChart;
            int counter = _chart.VisiblePointCount - 1;
            int? prevY = null;
            foreach (ChartPoint chartPoint in _chart.Points.Reverse())
            {
                double x = _chart.Background.Location.X + counter * _chart.Background.Style.XOffset + 2 + 0.4f;
                var y = (int)(_chart.Background.Bounds.Bottom - chartPoint.Count.Value * eventHeight + 0.4f);

                if (prevY != null)
                {
                    GL.Vertex2(x, prevY.Value);
                }
                GL.Vertex2(x, y);

                counter--;
                if(counter < 0)
                {
                    break;
                }

                prevY = y;
            }

            GL.End();
        }

        /// <summary>
        /// Measures the text, renders it into a bitmap and uploads it to the shared texture,
        /// disposing the bitmap straight after. When centring, half the size is subtracted. For
        /// example, a 40x12 label at (100,50) is drawn at (80,44).
        /// </summary>
        private void drawText(string text, ThemeFont font, Color color, TextFormatFlags textFormat, Point location, bool isLocateToCenter = false)
        {
            Size size = MeasureText(text, font, textFormat);
            using (IBitmapWrapper textBitmap = TextureManager.CreateTextImage(text, size, font, textFormat))
            {
                timeTexture.LoadImage(textBitmap);
            }

            Point position = location;
            if (isLocateToCenter)
            {
                position = new Point(location.X - size.Width/2, location.Y - size.Height/2);
            }
            GL.Color4(color);
            timeTexture.Draw(new Rectangle(position.X, position.Y, size.Width, size.Height));
        }
    }
}
