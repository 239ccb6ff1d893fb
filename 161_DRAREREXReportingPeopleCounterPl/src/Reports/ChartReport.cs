/*
 * Renders people-counter samples as PNG chart images using the ASP.NET charting control. Each
 * GetImageChart overload first gets a sized and styled Chart from GetChartSettings, whose axis
 * interval comes from the averaging step through GetTypeInterval. It then adds one series per
 * source, or per source and action pair, and places each sample's point at the time chosen by
 * AverageDate. The chart is saved as PNG to a memory stream and loaded back as an image. ChartType
 * and OrientationA4 are read on every call, so set them before rendering.
 */
namespace DRAREREX.Reporting.PeopleCounterPlugin.Reports
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Web.UI.DataVisualization.Charting;
    using System.Web.UI.WebControls;

    using DRAREREX.Reporting.Plugin.Code;

    using Intellect.DataTypes;
    using Intellect.PeopleCounter.classes;

    using MoreLinq;

    /// <summary>
    /// Класс для работы с графиком.
    /// </summary>
    public class ChartReport
    {
        /// <summary>
        /// Перечисление с типом ориентации.
        /// </summary>
        public enum Orientation
        {
            /// <summary>
            /// Книжная ориентация.
            /// </summary>
            Portrait = 1,

            /// <summary>
            /// Альбомная ориентация.
            /// </summary>
            Landscape = 2
        }

        /// <summary>
        /// Gets or sets тип диаграммы.
        /// </summary>
        public SeriesChartType ChartType { get; set; }

        /// <summary>
        /// Gets or sets ориентация диаграммы.
        /// </summary>
        public Orientation OrientationA4 { get; set; }

        /// <summary>
        /// Получение объекта с настройками диаграммы по входящим параметрам.
        /// </summary>
        /// <param name="data">Данные для отображения на графике.</param>
        /// <param name="step">Шаг данных.</param>
        /// <param name="startDate">Начальная дата периода отчёта.</param>
        /// <param name="endDate">Конечная дата периода отчёта.</param>
        /// <returns>Диаграмма.</returns>
        public System.Drawing.Image GetImageChart(List<Sample1> data, AveragingStep step, DateTime startDate, DateTime endDate)
        {
	        var webChart = this.GetChartSettings(step, startDate, endDate);
			
	        // DistinctBy keeps the first sample for each SourceId, and that sample's SourceName
	        // becomes the legend text, so samples for sources A, A, B give two series.
	        foreach (var item in data.DistinctBy(x => x.SourceId).ToArray())
	        {
				var series = new Series
				{
					ChartType = this.ChartType, 
					XValueType = step == AveragingStep.Hour ? ChartValueType.Time : ChartValueType.Date, 
					YValueType = ChartValueType.Int32, 
					LegendText = item.SourceName
				};

				// Points are added in the order the samples appear in the input list; they are not
				// sorted by time here.
				var tempData = data.Where(x => x.SourceId == item.SourceId).ToList();
				foreach (var value in tempData)
				{
					var size = 8f;
					var point = new DataPoint();
					point.SetValueXY(AverageDate(value.StartDate, value.EndDate, step), value.Value);
					// A zero count is flagged as an empty point for the chart, but its label is
					// still set to "0".
					point.IsEmpty = value.Value == 0;
					point.Font = new Font("Times New Roman", size);
					point.Label = value.Value.ToString();
					series.Points.Add(point);
				}

				webChart.Series.Add(series);
	        }

            var ms = new MemoryStream();
            {
                webChart.SaveImage(ms, ChartImageFormat.Png);
                return System.Drawing.Image.FromStream(ms);
            }
        }

		public Bitmap GetImageChart(
			List<Sample2> data, 
			AveragingStep step, 
			DateTime startDate, 
			DateTime endDate)
		{
			var webChart = this.GetChartSettings(step, startDate, endDate);
			
			// The anonymous-type key compares by value, so each distinct SourceId and Action pair
			// gets its own series, labelled like "Entrance (In)".
			foreach (var item in data.DistinctBy(x => new { x.SourceId, x.Action }).ToArray())
			{
				var series = new Series
				{
					ChartType = this.ChartType, 
					XValueType = step == AveragingStep.Hour ? ChartValueType.Time : ChartValueType.Date, 
					YValueType = ChartValueType.Int32, 
					LegendText = string.Format("{0} ({1})", item.SourceName, item.Action)
				};

				// Both fields must match so that a source's samples for one action never appear in
				// another action's series.
				var tempData = data.Where(x => x.SourceId == item.SourceId && x.Action == item.Action).ToList();
				foreach (var value in tempData)
				{
					var size = 8f;
					var point = new DataPoint();
					point.SetValueXY(AverageDate(value.StartDate, value.EndDate, step), value.Value);
					point.IsEmpty = value.Value == 0;
					point.Font = new Font("Times New Roman", size);
					point.Label = value.Value.ToString();
					series.Points.Add(point);
				}

				webChart.Series.Add(series);
			}

			var ms = new MemoryStream();
			{
				webChart.SaveImage(ms, ChartImageFormat.Png);
				return (Bitmap)System.Drawing.Image.FromStream(ms);
			}
		}

		public Chart GetChartSettings(AveragingStep step, DateTime startDate, DateTime endDate)
		{
			var webChart = new Chart();

			// Landscape gives 960x578 pixels; Portrait and the unset default value 0, which is not
			// an enum member, both fall to 720x480.
			if (OrientationA4 == Orientation.Landscape)
			{
				webChart.Width = Unit.Pixel(960);
				webChart.Height = Unit.Pixel(578);
			}
			else
			{
				webChart.Width = Unit.Pixel(720);
				webChart.Height = Unit.Pixel(480);
			}

			webChart.AlternateText = Resources.NoData;
			webChart.AntiAliasing = AntiAliasingStyles.All;

			var chartArea = new ChartArea();
			chartArea.AxisY.Title = Resources.PeopleCount;
			chartArea.AxisX.Title = Resources.Time;
			// The X axis holds dates as OLE Automation doubles, so the report end becomes the
			// upper bound; no minimum is set, so the lower bound is left to the chart.
			chartArea.AxisX.Maximum = endDate.ToOADate();
			// Only the Hour step shows times in its labels; minute steps show dates only.
			chartArea.AxisX.LabelStyle.Format = step == AveragingStep.Hour ? DateTimeFormat.DateShortAndTimeShort : DateTimeFormat.Date;
			// This count is read in the units from GetTypeInterval: Minute5 labels every 15
			// minutes, Minute15 every 30 minutes, Hour6 every 6 hours and Hour every hour.
			chartArea.AxisX.Interval = step == AveragingStep.Minute1 ? 3 :
										step == AveragingStep.Hour6 ? 6 :
										step == AveragingStep.Minute5 ? 15 :
										step == AveragingStep.Minute15 ? 30 : 1;
			chartArea.AxisX.IntervalType = this.GetTypeInterval(step);
			// Shifts the first label and gridline one interval unit past the axis start.
			chartArea.AxisX.IntervalOffset = 1;
			chartArea.AxisX.MajorGrid.LineColor = Color.LightGray;
			chartArea.AxisY.MajorGrid.LineColor = Color.LightGray;
			chartArea.AxisX.TitleFont = new Font("Helvetica", 12);
			chartArea.AxisY.TitleFont = new Font("Helvetica", 12);
			chartArea.AxisX.LabelAutoFitMaxFontSize = 14;
			webChart.ChartAreas.Add(chartArea);

			webChart.Legends.Add(new Legend("Legend1"));
			webChart.Legends["Legend1"].Docking = Docking.Bottom;
			webChart.Legends["Legend1"].Alignment = StringAlignment.Near;
			webChart.Legends["Legend1"].Font = new Font("Helvetica", 12);

			return webChart;
		}

        /// <summary>
        /// Получение типа интервала оси X по типу шага.
        /// </summary>
        /// <param name="step">Шаг диаграммы.</param>
        /// <returns>Тип интервала.</returns>
        public DateTimeIntervalType GetTypeInterval(AveragingStep step)
        {
            // Steps with no case here, such as Minute1, fall to the Days return after the switch.
            switch (step)
            {
                case AveragingStep.Minute5:
                case AveragingStep.Minute15:
                    return DateTimeIntervalType.Minutes;
                case AveragingStep.Hour:
                case AveragingStep.Hour2:
                case AveragingStep.Hour6:
                    return DateTimeIntervalType.Hours;
                case AveragingStep.Day:
                case AveragingStep.Day2:
                    return DateTimeIntervalType.Days;
                case AveragingStep.Week:
                    return DateTimeIntervalType.Weeks;
                case AveragingStep.Month:
                    return DateTimeIntervalType.Months;
            }
            return DateTimeIntervalType.Days;
        }

	    /// <summary>
	    /// For Hour the sample's own start is the X value. Minute1, Minute5, Minute15, Hour2 and Hour6 use the
	    /// midpoint of the two times. Other steps use the midpoint of the two
	    /// calendar dates. For example, 1st to 3rd gives the 2nd at 00:00, and 1st to 2nd gives the
	    /// 1st at 12:00.
	    /// </summary>
	    private DateTime AverageDate(DateTime startDate, DateTime endDate, AveragingStep step)
	    {
			if (step == AveragingStep.Hour)
			{
				return startDate;
			}

			if (step == AveragingStep.Minute1 || step == AveragingStep.Minute5 || step == AveragingStep.Minute15 ||
				step == AveragingStep.Hour2 || step == AveragingStep.Hour6)
			{
				// Halves each tick count and then adds them. This gives the midpoint, so 10:00 to
				// 10:15 becomes 10:07:30, though it may land one tick early when both counts are
				// odd.
				return new DateTime(startDate.Ticks / 2 + endDate.Ticks / 2);
			}

		    startDate = startDate.Date;
		    return new DateTime(startDate.Ticks / 2 + endDate.Date.Ticks / 2);
	    }
    }
}
