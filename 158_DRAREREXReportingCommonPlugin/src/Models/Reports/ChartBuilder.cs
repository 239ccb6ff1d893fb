/*
 * Builds an empty MSChart chart sized for an A4 page in portrait or landscape, with a date axis
 * whose labels and tick interval follow the averaging step. It can also render that chart to a
 * standalone bitmap. OrientationA4 must be set before GetChartSettings runs, and
 * GetImageChartForGraphicReport calls GetChartSettings before saving the chart as PNG.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Web.UI.DataVisualization.Charting;
using System.Web.UI.WebControls;
using DRAREREX.Intellect.CommonPluginDataSource.Common;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Reporting.CommonPlugin.Resources;
using DRAREREX.Reporting.Plugin.Code;

namespace DRAREREX.Reporting.CommonPlugin.Models.Reports
{
	public class ChartBuilder
	{
		public enum Orientation
		{
			Portrait = 1,
			Landscape
		};

		public SeriesChartType ChartType { get; set; }
		public Orientation OrientationA4 { get; set; }

		public System.Drawing.Image GetImageChartForGraphicReport(List<ObjectEvents> actions, AveragingStep step, System.DateTime startDate, System.DateTime endDate)
		{
			var chart = GetChartSettings(step, startDate, endDate);
			using (var stream = new MemoryStream())
			{
				chart.SaveImage(stream, ChartImageFormat.Png);
				stream.Position = 0;
				using (var image = System.Drawing.Image.FromStream(stream))
				{
					// The bitmap is copied out because an image from FromStream needs its stream
					// kept open, and both are disposed when this method returns.
					return new Bitmap(image);
				}
			}
		}

		public Chart GetChartSettings(AveragingStep step, System.DateTime startDate, System.DateTime endDate)
		{
			var chart = new Chart();

			// Landscape gives 960 by 578 pixels; any other value, including the unset default 0
			// that matches no enum member, falls through to 720 by 480.
			if (OrientationA4 == Orientation.Landscape)
			{
				chart.Width = Unit.Pixel(960);
				chart.Height = Unit.Pixel(578);
			}
			else
			{
				chart.Width = Unit.Pixel(720);
				chart.Height = Unit.Pixel(480);
			}

			chart.AlternateText = Resources.Resources.NoData;
			chart.AntiAliasing = AntiAliasingStyles.All;

			var chartArea = new ChartArea();
			chartArea.AxisY.Title = Resources.Resources.Count;
			chartArea.AxisX.Title = Resources.Resources.GridColumnDate;
			// The axis upper bound is the end date as an OLE Automation number, the form MSChart
			// uses for date values.
			chartArea.AxisX.Maximum = endDate.ToOADate();
			chartArea.AxisX.LabelStyle.Format = step == AveragingStep.OneHour
												? DateTimeFormat.Timepicker
												: DateTimeFormat.DayAndMonth;

			// OneHour gives a label every hour, OneDay a label every three days, and any other
			// step a label every day.
			chartArea.AxisX.Interval = step == AveragingStep.OneDay ? 3 : 1;
			chartArea.AxisX.IntervalType = step == AveragingStep.OneHour
											? DateTimeIntervalType.Hours
											: DateTimeIntervalType.Days;

			chartArea.AxisX.IntervalOffset = 1;
			chartArea.AxisX.MajorGrid.LineColor = Color.LightGray;
			chartArea.AxisY.MajorGrid.LineColor = Color.LightGray;
			chartArea.AxisX.TitleFont = new Font("Helvetica", 12);
			chartArea.AxisY.TitleFont = new Font("Helvetica", 12);
			chartArea.AxisX.LabelAutoFitMaxFontSize = 14;

			chart.ChartAreas.Add(chartArea);

			chart.Legends.Add(new Legend("Legend1"));
			chart.Legends["Legend1"].Docking = Docking.Bottom;
			chart.Legends["Legend1"].Alignment = StringAlignment.Near;
			chart.Legends["Legend1"].Font = new Font("Helvetica", 12);

			return chart;
		}
	}
}
