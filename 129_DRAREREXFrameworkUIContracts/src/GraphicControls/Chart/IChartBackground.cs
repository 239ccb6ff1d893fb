using DRAREREX.Framework.Utility.CustomUIA;
using System.Collections.Generic;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Chart
{
	/// <summary>
	/// Background renderer.
	/// </summary>
	public interface IChartBackgroundlRenderer : IGraphicControlRenderer
	{
		/// <summary>
		/// Draws <see cref="IChartBackground"/>.
		/// </summary>
		/// <param name="chart"><see cref="IChartBackground"/> to draw.</param>
		void Draw(IChartBackground chart);

		/// <summary>
		/// Gets Main Y-axis grid lines location
		/// </summary>
		IEnumerable<int> MainYSeparatorLocation { get; }
	}

	/// <summary>
	/// Represents style for <see cref="IChartBackground"/>.
	/// </summary>
	public interface IChartBackgroundStyle
	{
		/// <summary>
		/// Represents X-separator image.
		/// </summary>
		string XSeparator { get; }

		/// <summary>
		/// Represents Y-separator image.
		/// </summary>
		string YSeparator { get; }

		/// <summary>
		/// Represents additional Y-separator image.
		/// </summary>
		string YAdditionalSeparator { get; }

		/// <summary>
		/// Represents X-offset.
		/// </summary>
		int XOffset { get; }

		/// <summary>
		/// Represents Y-offset.
		/// </summary>
		int YOffset { get; }
	}

	/// <summary>
	/// Represents Chart Images and Text source.
	/// NOTE : Using <see cref="IUIAProviderSupport.SupportedPattern"/> you can set one of "InvokePattern", "ButtonPattern" or "GridItemPattern" patterns.
	/// NOTE : Using <see cref="IUIAProviderSupport.UIAProviderLocation"/> you can define if provider is container (<see cref="UIAProviderLocation.CONTAINER"/>) or not (<see cref="UIAProviderLocation.CONTAINED"/>)
	/// </summary>
	public interface IChartBackground : IGraphicControl, IUIAProviderSupport, IUIAObjectGuidSupport, IUIAHelpTextSupport
    {
		/// <summary>
		/// Represents main style of <see cref="IChartBackground"/>.
		/// </summary>
		IChartBackgroundStyle Style { get; }

		/// <summary>
		/// Represents number of Y-axis nodes where first digit is main indicator.
		/// </summary>
		int NodeCount { get; }

		/// <summary>
		/// Gets Main Y-axis grid lines location
		/// </summary>
		IEnumerable<int> MainYSeparatorLocation { get; }
    }
}
