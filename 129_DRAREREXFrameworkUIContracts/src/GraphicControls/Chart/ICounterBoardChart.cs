using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Utility.Theme;
using DRAREREX.Framework.Utility.CustomUIA;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Chart
{
	/// <summary>
	/// Counter boardchart renderer.
	/// </summary>
	public interface ICounterBoardChartRenderer : IGraphicControlRenderer
	{
		/// <summary>
		/// Draws <see cref="ICounterBoardChart"/> starting from Bottom Left
		/// </summary>
		/// <param name="chart"><see cref="ICounterBoardChart"/> to draw.</param>
		void Draw(ICounterBoardChart chart);

		/// <summary>
		/// Gets chart size
		/// </summary>
		/// <param name="chart"><see cref="ICounterBoardChart"/> to get size.</param>
		/// <param name="text">Text to determine size </param>
		Size GetSize(ICounterBoardChart chart, string text);
	}

	/// <summary>
	/// Represents style for <see cref="ICounterBoardChart"/>.
	/// </summary>
    public interface ICounterBoardChartStyle
    {
		/// <summary>
		/// Represents color of chart.
		/// </summary>
        Color ChartColor { get; }

		/// <summary>
		/// Represents color of additional chart.
		/// </summary>
        Color ChartAdditionalColor { get; }

		/// <summary>
		/// Represents color of text.
		/// </summary>
        Color TextColor { get; }

        /// <summary>
        /// Gets or sets color of time.
        /// </summary>
        Color SelectionTimeTextColor { get; set; }

        /// <summary>
        /// Gets or sets text vertical padding 
        /// </summary>
        int VerticalTextPadding { get; set; }

        /// <summary>
        /// Gets node size.
        /// </summary>
        int NodePointWidth { get; }

        /// <summary>
        /// Gets chart line width.
        /// </summary>
        int LineWidth { get; }

        /// <summary>
        /// Gets additional chart line width.
        /// </summary>
        int LineAdditionalWidth { get; }

        /// <summary>
        /// Width of linear gradient shadow.
        /// </summary>
        int ShadowWidth { get; set; }

        /// <summary>
        /// Represents label font.
        /// </summary>
        ThemeFont Font { get; }

        /// <summary>
        /// Represents time label font.
        /// </summary>
        ThemeFont SelectionTimeFont { get; set; }
        /// <summary>
        /// Represents counter label font.
        /// </summary>
        ThemeFont SelectionCounterFont { get; set; }
		/// <summary>
		/// Represents text format flags.
		/// </summary>
        TextFormatFlags TextFormat { get; }

		/// <summary>
		/// Represents image of <see cref="ICounterBoardChart.LastPoint"/> line.
		/// </summary>
        string SelectedPointLineImage { get; set; }
        /// <summary>
        /// Represents image of <see cref="ICounterBoardChart.LastPoint"/> mark.
        /// </summary>
        string SelectedPointMarkImage { get; set; }
    }

    /// <summary>
	/// Represents <see cref="IGraphicControl"/> that visualize counter changing.
    /// The visible points depends on <see cref="NumericChart"/> <see cref="WidthWithCounter"/>
	/// NOTE : Using <see cref="IUIAProviderSupport.SupportedPattern"/> you can set one of "InvokePattern", "ButtonPattern" or "GridItemPattern" patterns.
	/// NOTE : Using <see cref="IUIAProviderSupport.UIAProviderLocation"/> you can define if provider is container (<see cref="UIAProviderLocation.CONTAINER"/>) or not (<see cref="UIAProviderLocation.CONTAINED"/>)
    /// </summary>
	public interface ICounterBoardChart : IGraphicControl, IUIAProviderSupport, IUIAObjectGuidSupport, IUIAHelpTextSupport
    {
		/// <summary>
		/// Represents <see cref="ChartPoint.EventCount"/>s to visualize.
		/// </summary>
        IList<ChartPoint> Points { get; set; }

		/// <summary>
		/// Defines whether <see cref="ICounterBoardChart.LastPoint"/> is visible or not.
		/// </summary>
        bool IsLastPointVisible { get; set; }

		/// <summary>
		/// Represents last visible <see cref="ChartPoint"/>.
		/// </summary>
        ChartPoint LastPoint { get; set; }

		/// <summary>
		/// Represents maximum <see cref="ChartPoint.EventCount"/> of <see cref="Points"/>.
		/// </summary>
        int MaxPointValue { get; }

		/// <summary>
		/// Represents <see cref="NumericChart"/> Left padding.
		/// </summary>
        int LeftPadding { get; }

		/// <summary>
		/// Represents <see cref="NumericChart"/> <see cref="IChartBackground"/>.
		/// </summary>
        IChartBackground Background { get; }

		/// <summary>
		/// Represents last selected <see cref="ChartPoint"/>.
		/// </summary>
        ChartPoint SelectedPoint { get; }

		/// <summary>
		/// Represents main <see cref="NumericChart"/> Style.
		/// </summary>
        ICounterBoardChartStyle Style { get; }

		/// <summary>
		/// Gets value indicating points amount that fit <see cref="ICounterBoardChart"/> Width.
		/// </summary>
	    int VisiblePointCount { get; }

	    /// <summary>
		/// Raised when <see cref="VisiblePointCount"/> is changed.
		/// </summary>
		event EventHandler VisiblePointCountChanged;

		/// <summary>
		/// Raised when <see cref="LeftPadding"/> is changed.
		/// </summary>
		event EventHandler LeftPaddingChanged;

        /// <summary>
        /// Gets or sets count for current event 
        /// </summary>
        int CurrentEventCount { get; set; }

        /// <summary>
        /// Gets chart absolute area (rectangle that surrounds chart)
        /// </summary>
		Rectangle ChartArea { get; }
    }
}
