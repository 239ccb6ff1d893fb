/*
 * Draws two stacked-column charts of emotion counts over time, one for males and one for females,
 * and returns them as bitmaps. GetCharts calls _getSeries once per gender key. _getSeries builds
 * six emotion series and adds one point per input row, which sums that emotion's count for the
 * gender across the row's values. It then drops any series with no positive value.
 * GetImageLineChart lays out a titled chart with a bottom legend named "Legend1", which every
 * series refers to by name, then renders it to PNG and copies it into a standalone bitmap.
 */
namespace DRAREREX.Reporting.PeopleCounterPlugin.Reports
{
    using DRAREREX.Intellect.Analytics.Contract;
    using DRAREREX.Intellect.PeopleCounter.classes;
    using DRAREREX.Localization;
    using DRAREREX.Reporting.Plugin.Code;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Web.UI.DataVisualization.Charting;
    using Series = System.Web.UI.DataVisualization.Charting.Series;

    public class GenderAnalyticsChartVariant2
    {
        public class Result
        {
            public DateTime Date { get; set; }
            public Image[] Charts { get; set; }
        }

        /// <summary>
        /// The returned array has the male chart at index 0 and the female chart at index 1. The
        /// keys "males" and "females" are used directly as indexes into each emotion's per-gender
        /// counts.
        /// </summary>
        public Bitmap[] GetCharts(FaceAnalitycByTimeResult data)
        {
            // Создаем даннные для первой диаграммы - мужчины
            Series[] maleSeries = _getSeries(data.Rows, "males");
            // If every emotion sums to zero for this gender, the series array is empty and the
            // chart is still drawn, with only its title, axes and legend.
            Bitmap bitmapMale = GetImageLineChart(SharpShooterMultiLanguage.GetInstance(null).GetString("Shared", "Male"), maleSeries);

            // Создаем даннные для второй диаграммы - женщины
            Series[] femaleSeries = _getSeries(data.Rows, "females");
            Bitmap bitmapFemale = GetImageLineChart(SharpShooterMultiLanguage.GetInstance(null).GetString("Shared", "Female"), femaleSeries);

            return new List<Bitmap>
            {
                bitmapMale, bitmapFemale
            }.ToArray();
        }

        /// <summary>
        /// Every row adds exactly one point to each of the six series, in row order. This keeps
        /// points at the same index aligned across series, so the columns stack per timestamp.
        /// </summary>
        Series[] _getSeries(List<FaceAnalitycByTimeResult.Row> rows, string gender)
        {
            var angerSeries = createBarSeries(SharpShooterMultiLanguage.GetInstance(null).GetString("Shared", "Anger"), Color.OrangeRed);
            var fearSeries = createBarSeries(SharpShooterMultiLanguage.GetInstance(null).GetString("Shared", "Fear"), Color.DodgerBlue);
            var happinessSeries = createBarSeries(SharpShooterMultiLanguage.GetInstance(null).GetString("Shared", "Happiness"), Color.Gold);
            var neutralSeries = createBarSeries(SharpShooterMultiLanguage.GetInstance(null).GetString("Shared", "Neutral"), Color.Bisque);
            var sadnessSeries = createBarSeries(SharpShooterMultiLanguage.GetInstance(null).GetString("Shared", "Sadness"), Color.Lavender);
            var surpriseSeries = createBarSeries(SharpShooterMultiLanguage.GetInstance(null).GetString("Shared", "Surprise"), Color.ForestGreen);

            // Заполняем данными
            foreach (var row in rows)
            {
                // The timestamp must match this exact pattern, with no separators between hours,
                // minutes and seconds. Otherwise ParseExact throws a FormatException and no chart
                // is produced.
                var date = DateTime.ParseExact(row.Timestamp, "yyyy-MM-ddTHHmmss.FFF", CultureInfo.InvariantCulture);

                // The y value sums the emotion over all entries of the row. An entry whose emotion
                // map is null adds 0. For example, anger counts 2, 3 and a null entry give a point
                // of 5. Rows that format to the same label still become separate points.
                angerSeries.Points.Add(_createPoint(date.ToString(DateTimeFormat.DateShortAndTime), row.Value.Sum(s => s.Anger?[gender] ?? 0), Color.OrangeRed));
                fearSeries.Points.Add(_createPoint(date.ToString(DateTimeFormat.DateShortAndTime), row.Value.Sum(s => s.Fear?[gender] ?? 0), Color.DodgerBlue));
                happinessSeries.Points.Add(_createPoint(date.ToString(DateTimeFormat.DateShortAndTime), row.Value.Sum(s => s.Happiness?[gender] ?? 0), Color.Gold));
                neutralSeries.Points.Add(_createPoint(date.ToString(DateTimeFormat.DateShortAndTime), row.Value.Sum(s => s.Neutral?[gender] ?? 0), Color.Bisque));
                sadnessSeries.Points.Add(_createPoint(date.ToString(DateTimeFormat.DateShortAndTime), row.Value.Sum(s => s.Sadness?[gender] ?? 0), Color.Lavender));
                surpriseSeries.Points.Add(_createPoint(date.ToString(DateTimeFormat.DateShortAndTime), row.Value.Sum(s => s.Surprise?[gender] ?? 0), Color.ForestGreen));
            }

            // Экклюдим пустые серии
            var list = new List<Series>();

            // A series is kept only if at least one point has a value above zero. Because the
            // series are added in this fixed order (anger, fear, happiness, neutral, sadness,
            // surprise), that order also sets the stacking order.
            if (angerSeries.Points.Any(p => p.YValues.Any(y => y > 0)))
            {
                list.Add(angerSeries);
            }
            if (fearSeries.Points.Any(p => p.YValues.Any(y => y > 0)))
            {
                list.Add(fearSeries);
            }
            if (happinessSeries.Points.Any(p => p.YValues.Any(y => y > 0)))
            {
                list.Add(happinessSeries);
            }
            if (neutralSeries.Points.Any(p => p.YValues.Any(y => y > 0)))
            {
                list.Add(neutralSeries);
            }
            if (sadnessSeries.Points.Any(p => p.YValues.Any(y => y > 0)))
            {
                list.Add(sadnessSeries);
            }
            if (surpriseSeries.Points.Any(p => p.YValues.Any(y => y > 0)))
            {
                list.Add(surpriseSeries);
            }

            return list.ToArray();
        }

        /// <summary>
        /// The legend name here must match the legend created in GetImageLineChart. Y values are
        /// typed as Int32 to match the summed counts.
        /// </summary>
        Series createBarSeries(string name, Color color)
        {
            return new Series
            {
                ChartType = SeriesChartType.StackedColumn, // У графика Bar странное поведение при считывание из битмапа
                XValueType = ChartValueType.String,
                YValueType = ChartValueType.Int32,
                BorderWidth = 4,
                Legend = "Legend1",
                IsVisibleInLegend = true,
                LegendText = name,
                Color = color,
            };
        }

        DataPoint _createPoint(string x, int y, Color color)
        {
            float fontSize = 8f;
            var p = new DataPoint();
            p.SetValueXY(x, y);
            // Marking zero values as empty stops a segment from being drawn for them.
            p.IsEmpty = y == 0;
            // Only values of 11 or more get a label, so a value of 10 is shown unlabeled.
            p.IsValueShownAsLabel = y > 10;
            p.Font = new Font("Times New Roman", fontSize);
            p.Color = color;
            return p;
        }

        Color[] colors = new Color[]
        {
            Color.DodgerBlue,
            Color.Gold,
            Color.ForestGreen,
            Color.OrangeRed,

            Color.Chocolate,
            Color.LightPink,
            Color.LightSkyBlue,
            Color.MediumPurple,
            Color.Orange,
            Color.OliveDrab,
            Color.DarkSlateBlue,
            Color.SaddleBrown,
            Color.Firebrick,
            Color.DimGray,
            Color.Violet,
            Color.Indigo,
            Color.MidnightBlue,
            Color.DarkRed,
            Color.BlueViolet,
            Color.Teal,
        };

        /// <summary>
        /// Builds an 820 x 578 chart with a localized title and axis titles, plus the "Legend1"
        /// legend at the bottom. The given series are added in their array order.
        /// </summary>
        Bitmap GetImageLineChart(string title, Series[] series)
        {
            Chart chart = new Chart();
            chart.Titles.Add("Title1");
            chart.Titles["Title1"].Text = title;
            chart.Titles["Title1"].Docking = Docking.Top;
            chart.Titles["Title1"].Font = new Font("Times New Roman", 18);

            chart.Width = 820;
            chart.Height = 578;

            // Create new chart area.
            ChartArea area = new ChartArea();
            // The Y axis title comes from Resources, while the X axis title comes from the shared
            // localization table.
            area.AxisY.Title = Resources.Count;
            area.AxisX.Title = SharpShooterMultiLanguage.GetInstance(null).GetString("Shared", "DateTime"); ;
            area.AxisX.TitleFont = new Font("Times New Roman", 12);
            area.AxisY.TitleFont = new Font("Times New Roman", 12);

            area.AxisX.MajorGrid.LineColor = Color.LightGray;
            area.AxisY.MajorGrid.LineColor = Color.LightGray;

            area.AxisX.LabelAutoFitMaxFontSize = 14;
            chart.ChartAreas.Add(area);

            // The legend must exist under this exact name because every series created by
            // createBarSeries points to "Legend1".
            chart.Legends.Add(new Legend("Legend1"));
            chart.Legends["Legend1"].Docking = Docking.Bottom;
            chart.Legends["Legend1"].Alignment = StringAlignment.Center;
            chart.Legends["Legend1"].BackGradientStyle = GradientStyle.Center;
            chart.Legends["Legend1"].Font = new Font("Times New Roman", 12);

            chart.Legends["Legend1"].BorderColor = Color.Gold;
            chart.Legends["Legend1"].BorderDashStyle = ChartDashStyle.Dot;
            chart.Legends["Legend1"].BackColor = Color.LightYellow;
            chart.Legends["Legend1"].BackSecondaryColor = Color.White;
            chart.Legends["Legend1"].BorderWidth = 2;
            chart.Legends["Legend1"].MaximumAutoSize = 40;

            foreach (var serie in series)
                chart.Series.Add(serie);

            // An image loaded with Image.FromStream depends on its stream staying open. Copying it
            // into a new Bitmap before both are disposed gives the caller an image that no longer
            // depends on the stream. The caller owns the returned bitmap.
            using (MemoryStream ms = new MemoryStream())
            {
                chart.SaveImage(ms, ChartImageFormat.Png);
                using (Image img = Image.FromStream(ms))
                {
                    return new Bitmap(img);
                }
            }
        }
    }
}
