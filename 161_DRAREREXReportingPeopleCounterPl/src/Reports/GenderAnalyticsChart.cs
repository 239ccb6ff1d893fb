/*
 * Renders face-analytics counts as bitmaps of stacked column charts, with people grouped into
 * ten-year age buckets. For each input row it draws one chart of counts by gender and a second
 * chart of counts by emotion, where each bar's label gives the male and female split. Both charts
 * are built the same way. groupByAge_x10 sums the raw records per bucket, a loop walks the buckets
 * from 0 up to the highest age, _createPoint builds each column segment, series with no positive
 * value are dropped, and GetImageLineChart renders what remains to a PNG and returns it as a
 * bitmap.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Web.UI.DataVisualization.Charting;
using System.Web.UI.WebControls;
using DRAREREX.Intellect.PeopleCounter.classes;
using DRAREREX.Intellect.Analytics.Contract;
using DRAREREX.Localization;
using DRAREREX.Reporting.Plugin.Code;


namespace DRAREREX.Reporting.PeopleCounterPlugin.Reports
{
    /// <summary>
    /// Keeps no state between calls: every chart, series and point is created fresh inside the
    /// method that uses it.
    /// </summary>
    public class GenderAnalyticsChart {

        /// <summary>
        /// Returns two bitmaps per row, the gender chart first and then the emotion chart, so the
        /// array holds twice as many entries as Rows and is empty when Rows is empty. The dates
        /// only feed the gender chart's title; they do not filter the data, and the emotion chart
        /// gets an empty title.
        /// </summary>
        public Bitmap[] GetChartsWithSplitDateTime(FaceAnalitycByTimeResult data, DateTime dateFrom, DateTime dateTo)
        {
            var list = new List<Bitmap>();
            foreach (var row in data.Rows)
            {
                list.Add(GetImageLineChart(getTitle(dateFrom, dateTo), _getSeriesByGender(row.Value)));
                list.Add(GetImageLineChart("", _getSeries(row.Value)));
            }
            return list.ToArray();
        }

        /// <summary>
        /// Formats each date with the DateTimeFormat.Date pattern and joins the two with " - ".
        /// </summary>
        private string getTitle(DateTime dateFrom, DateTime dateTo)
        {
            return String.Format("{0} - {1}", dateFrom.ToString(DateTimeFormat.Date), dateTo.ToString(DateTimeFormat.Date));
        }


        /// <summary>
        /// Builds one stacked series per emotion, where a bar's height is males plus females for
        /// that emotion and bucket. values must hold at least one record, because Max throws
        /// InvalidOperationException on an empty array.
        /// </summary>
        private Series[] _getSeries(FaceAnalitycByTimeResult.Data[] values)
        {
            string male = SharpShooterMultiLanguage.GetInstance().GetString("Shared", "MaleShort");
            string female = SharpShooterMultiLanguage.GetInstance().GetString("Shared", "FemaleShort");
            // Composite format with males in {0} and females in {1}; for 7 males and 5 females it
            // gives the short male name, ":7 ", the short female name and ":5".
            string label = male + ":{0} " + female + ":{1}";
            var Anger = createBarSeries(SharpShooterMultiLanguage.GetInstance().GetString("Shared", "Anger"), Color.OrangeRed);
            var Fear = createBarSeries(SharpShooterMultiLanguage.GetInstance().GetString("Shared", "Fear"), Color.DodgerBlue);
            var Happiness = createBarSeries(SharpShooterMultiLanguage.GetInstance().GetString("Shared", "Happiness"), Color.Gold);
            var Neutral = createBarSeries(SharpShooterMultiLanguage.GetInstance().GetString("Shared", "Neutral"), Color.Bisque);
            var Sadness = createBarSeries(SharpShooterMultiLanguage.GetInstance().GetString("Shared", "Sadness"), Color.Lavender);
            var Surprise = createBarSeries(SharpShooterMultiLanguage.GetInstance().GetString("Shared", "Surprise"), Color.ForestGreen);

            // Sets the upper bound of the bucket loop. With ages 23, 27 and 41, maxAge is 41 and
            // the loop visits 0, 10, 20, 30 and 40.
            int maxAge = values.Max(a => a.Age);
            var list = groupByAge_x10(values);
            // Buckets without records add no point instead of a zero point, so the example above
            // puts only "20 - 29" and "40 - 49" on the x axis. maxAge lies inside the last bucket
            // visited, so no populated bucket is skipped.
            for ( int age = 0; age <= maxAge; age += 10) {
				// Grouping keys are distinct, so at most one entry matches and SingleOrDefault
				// does not throw.
				var res = list.SingleOrDefault(a => a.Age == age);
                if (res != null) {
					// All six series get a point for the same bucket with the same x text, which
					// keeps their segments stacked in one shared column per age range.
					Anger.Points.Add(_createPoint(string.Format("{0} - {1}", age, age + 9),
					    res.Anger != null ? res.Anger.females + res.Anger.males : 0, Color.OrangeRed,
					    res.Anger != null ? string.Format(label, res.Anger.males, res.Anger.females) : null));
					Fear.Points.Add(_createPoint(string.Format("{0} - {1}", age, age + 9),
				        res.Fear != null ? res.Fear.females + res.Fear.males : 0, Color.DodgerBlue, 
				        res.Fear != null ? string.Format(label, res.Fear.males, res.Fear.females) : null));
					Happiness.Points.Add(_createPoint(string.Format("{0} - {1}", age, age + 9),
				        res.Happiness != null ? res.Happiness.females + res.Happiness.males : 0, Color.Gold,
				        res.Happiness != null ? string.Format(label, res.Happiness.males, res.Happiness.females) : null));
					Neutral.Points.Add(_createPoint(string.Format("{0} - {1}", age, age + 9),
				        res.Neutral != null ? res.Neutral.females + res.Neutral.males : 0, Color.Bisque,
				        res.Neutral != null ? string.Format(label, res.Neutral.males, res.Neutral.females) : null));
					Sadness.Points.Add(_createPoint(string.Format("{0} - {1}", age, age + 9),
				        res.Sadness != null ? res.Sadness.females + res.Sadness.males : 0, Color.Lavender,
				        res.Sadness != null ? string.Format(label, res.Sadness.males, res.Sadness.females) : null));
					Surprise.Points.Add(_createPoint(string.Format("{0} - {1}", age, age + 9),
				        res.Surprise != null ? res.Surprise.females + res.Surprise.males : 0, Color.ForestGreen, 
				        res.Surprise != null ? string.Format(label, res.Surprise.males, res.Surprise.females) : null));
                }
            }

            var series = new List<Series>();
            // Keeps only series with at least one positive count, in the fixed order Anger, Fear,
            // Happiness, Neutral, Sadness, Surprise. If every count is zero the array is empty and
            // the chart is drawn with no series.
            if (Anger.Points.Any(p => p.YValues.Any(y => y > 0)))
            {
                series.Add(Anger);
            }
            if (Fear.Points.Any(p => p.YValues.Any(y => y > 0)))
            {
                series.Add(Fear);
            }
            if (Happiness.Points.Any(p => p.YValues.Any(y => y > 0)))
            {
                series.Add(Happiness);
            }
            if (Neutral.Points.Any(p => p.YValues.Any(y => y > 0)))
            {
                series.Add(Neutral);
            }
            if (Sadness.Points.Any(p => p.YValues.Any(y => y > 0)))
            {
                series.Add(Sadness);
            }
            if (Surprise.Points.Any(p => p.YValues.Any(y => y > 0)))
            {
                series.Add(Surprise);
            }
            return series.ToArray();
        }

        /// <summary>
        /// Walks the buckets the same way as _getSeries, but with male, female and unknown series.
        /// No breakdown label is passed, so these points can show at most their plain number.
        /// </summary>
        private Series[] _getSeriesByGender(FaceAnalitycByTimeResult.Data[] values)
        {
            string MaleLong = SharpShooterMultiLanguage.GetInstance().GetString("Shared", "Male");
            string FemaleLong = SharpShooterMultiLanguage.GetInstance().GetString("Shared", "Female");
            int maxAge = values.Max(a => a.Age);
            var list = groupByAge_x10(values);
            var Male = createBarSeries(MaleLong, Color.LightSkyBlue);
            var Female = createBarSeries(FemaleLong, Color.Pink);
            var Unknown = createBarSeries(SharpShooterMultiLanguage.GetInstance().GetString("Shared", "Unknown"), Color.Silver);

            for (int age = 0; age <= maxAge; age += 10) {
                var res = list.SingleOrDefault(a => a.Age == age);
                if (res != null) {
					// Gender.unknown is filled by groupByAge_x10 only for the Gender field; the
					// emotion sums leave it at its default.
					Male.Points.Add(_createPoint(string.Format("{0} - {1}", age, age + 9), res.Gender != null ? res.Gender.males : 0, Color.LightSkyBlue));
					Female.Points.Add(_createPoint(string.Format("{0} - {1}", age, age + 9), res.Gender != null ? res.Gender.females : 0, Color.Pink));
					Unknown.Points.Add(_createPoint(string.Format("{0} - {1}", age, age + 9), res.Gender != null ? res.Gender.unknown : 0, Color.Silver));
                }
            }
            
            var series = new List<Series>();
            // The same rule as in _getSeries applies here: a gender with no positive count in any
            // bucket is left out of the chart and its legend.
            if (Male.Points.Any(p => p.YValues.Any(y => y > 0)))
            {
                series.Add(Male);
            }
            if (Female.Points.Any(p => p.YValues.Any(y => y > 0)))
            {
                series.Add(Female);
            }
            if (Unknown.Points.Any(p => p.YValues.Any(y => y > 0)))
            {
                series.Add(Unknown);
            }
            return series.ToArray();
        }

        /// <summary>
        /// StackedColumn stacks every series that shares an x value into one column, so a bucket's
        /// total height is the sum over all kept series. The Legend name must match the "Legend1"
        /// legend that GetImageLineChart adds, or the series would point at a legend the chart
        /// lacks.
        /// </summary>
        private Series createBarSeries(string name, Color color) {
            return new Series() {
                ChartType = SeriesChartType.StackedColumn,
                XValueType = ChartValueType.String,
                YValueType = ChartValueType.Int32,
                BorderWidth = 4,
                Legend = "Legend1",
                IsVisibleInLegend = true,
                LegendText = name,
                Color = color
            };
        }

        /// <summary>
        /// The thresholds work as follows. A zero count marks the point empty, a count above 5
        /// shows its number, and a count above 10 also gets the breakdown text when one is given.
        /// For example, y=3 shows nothing, y=8 shows "8", and y=12 with a label shows the
        /// male/female breakdown.
        /// </summary>
        private DataPoint _createPoint(string x, int y, Color color, string label = null)
        {
            float fontSize = 8f;
            var point = new DataPoint();
            point.SetValueXY(x, y);
            point.IsEmpty = y == 0;

            point.IsValueShownAsLabel = y > 5;
            point.Font = new Font("Times New Roman", fontSize);
            point.Color = color;
            // Because this needs y>10, a count of 6 to 10 shows only the number even when the
            // emotion chart supplies a breakdown.
            if (!string.IsNullOrEmpty(label) && y>10)
            {
                point.Label = label;
            }
            return point;
        }

        /// <summary>
        /// Builds a new 820×578 pixel chart with one title, one chart area and the legend that
        /// every series names, adds the given series, and renders the chart to a PNG. An empty
        /// series array still yields an image with the title, axes and legend.
        /// </summary>
        private Bitmap GetImageLineChart(string title, Series[] series)
        {
            Chart chart = new Chart();

            chart.Titles.Add("Title1");
            chart.Titles["Title1"].Text = title;
            chart.Titles["Title1"].Docking = Docking.Top;
            chart.Titles["Title1"].Font = new Font("Times New Roman", 18f);
            chart.Width = Unit.Pixel(820);
            chart.Height = Unit.Pixel(578);
            var chartArea = new ChartArea();
            // Axis titles come from Resources, while the series names come from
            // SharpShooterMultiLanguage lookups.
            chartArea.AxisY.Title = Resources.Count;
            chartArea.AxisX.Title = Resources.Age_range;
            chartArea.AxisX.TitleFont = new Font("Times New Roman", 12f);
            chartArea.AxisY.TitleFont = new Font("Times New Roman", 12f);
            chartArea.AxisX.MajorGrid.LineColor = Color.LightGray;
            chartArea.AxisY.MajorGrid.LineColor = Color.LightGray;
            // Lets the age-range labels on the x axis auto-fit up to a 14-point font.
            chartArea.AxisX.LabelAutoFitMaxFontSize = 14;
            chart.ChartAreas.Add(chartArea);

            //завівання множини Legends з іменем "Legend1"
            chart.Legends.Add(new Legend("Legend1"));
            //позиція легенди в нижній частині діаграми
            chart.Legends["Legend1"].Docking = Docking.Bottom;
            //вирівнювання легенди по центру фігури
            chart.Legends["Legend1"].Alignment = StringAlignment.Center;
            //колір легенди - градієнт по середині
            chart.Legends["Legend1"].BackGradientStyle = GradientStyle.Center;
            //шрифт написів у легенді
            chart.Legends["Legend1"].Font = new Font("Times New Roman", 12f);
            //колір межі легенди
            chart.Legends["Legend1"].BorderColor = Color.Gold;
            //стиль межі легенди
            chart.Legends["Legend1"].BorderDashStyle = ChartDashStyle.Dot;
            //колір фону легенди
            chart.Legends["Legend1"].BackColor = Color.LightYellow;
            //колір другорядного фону легенди
            chart.Legends["Legend1"].BackSecondaryColor = Color.White;
            //ширина межі легенди
            chart.Legends["Legend1"].BorderWidth = 2;
            //максимальний розмір елементів легенди
            chart.Legends["Legend1"].MaximumAutoSize = 40;

            foreach (var serie in series)
            {
                //Додаємо ряд у колекцію Series
                chart.Series.Add(serie);
            }

            // The PNG is written to memory and read back from its start into a Bitmap copy, which
            // does not need the stream disposed when the using block ends.
            using (Stream stream = new MemoryStream())
            {
                //збереження Chart у вигляді зображення
                chart.SaveImage(stream, ChartImageFormat.Png);
                stream.Position = 0;
                using (var image = System.Drawing.Image.FromStream(stream))
                {
                    return new Bitmap(image);
                }
            }
        }

        private FaceAnalitycByTimeResult.Data[] groupByAge_x10(FaceAnalitycByTimeResult.Data[] values)
        {
            // Integer division floors each non-negative age to its decade, so 37 maps to 30, 30
            // stays 30 and 9 maps to 0. Each group becomes one Data with its Age set to that key,
            // and every sum treats a null field as 0, so all emotion and Gender fields of the
            // result are non-null. The callers look groups up by Age, so the output order does not
            // matter.
            return values.GroupBy(x => 10 * (x.Age / 10))
                        .Select(x => new FaceAnalitycByTimeResult.Data()
                            {
                                Age = x.Key,
                                Anger = new FaceAnalitycByTimeResult.Gender()
                                {
                                    males = x.Sum(a => a.Anger == null ? 0 : a.Anger.males),
                                    females = x.Sum(a => a.Anger == null ? 0 : a.Anger.females)
                                },
                                Fear = new FaceAnalitycByTimeResult.Gender()
                                {
                                    males = x.Sum(a => a.Fear == null ? 0 : a.Fear.males),
                                    females = x.Sum(a => a.Fear == null ? 0 : a.Fear.females)
                                }, 
                                Happiness = new FaceAnalitycByTimeResult.Gender()
                                {
                                    males = x.Sum(a => a.Happiness == null ? 0 : a.Happiness.males),
                                    females = x.Sum(a => a.Happiness == null ? 0 : a.Happiness.females)
                                }, 
                                Neutral = new FaceAnalitycByTimeResult.Gender()
                                {
                                    males = x.Sum(a => a.Neutral == null ? 0 : a.Neutral.males),
                                    females = x.Sum(a => a.Neutral == null ? 0 : a.Neutral.females)
                                },
                                Sadness = new FaceAnalitycByTimeResult.Gender()
                                {
                                    males = x.Sum(a => a.Sadness == null ? 0 : a.Sadness.males),
                                    females = x.Sum(a => a.Sadness == null ? 0 : a.Sadness.females)
                                },
                                Surprise = new FaceAnalitycByTimeResult.Gender()
                                {
                                    males = x.Sum(a => a.Surprise == null ? 0 : a.Surprise.males),
                                    females = x.Sum(a => a.Surprise == null ? 0 : a.Surprise.females)
                                }, 
                                Gender = new FaceAnalitycByTimeResult.Gender()
                                {
                                    males = x.Sum(a => a.Gender == null ? 0 : a.Gender.males),
                                    females = x.Sum(a => a.Gender == null ? 0 : a.Gender.females),
                                    unknown = x.Sum(a => a.Gender == null ? 0 : a.Gender.unknown)
                                }
                            }).ToArray();
        }

        Color[] colors = new[]
        {
            Color.DodgerBlue, Color.Gold, Color.ForestGreen, Color.OrangeRed, Color.Chocolate,
            Color.LightPink, Color.LightSkyBlue, Color.MediumPurple, Color.Orange, Color.OliveDrab,
            Color.DarkSlateBlue, Color.SaddleBrown, Color.Firebrick, Color.DimGray, Color.Violet, Color.Indigo,
            Color.MidnightBlue, Color.DarkRed, Color.BlueViolet, Color.Teal
        };


        public class Result {
            public DateTime Date { get; set; }
            public System.Drawing.Image[] Charts { get; set; }
        }
    }
}
