/*
 * Draws a chart background grid from three separator images named in the chart style: horizontal
 * lines stepped upward from the bottom and vertical lines stepped right from the left. The images'
 * sizes are read once on the first Draw and kept. The Y positions of the main horizontal
 * separators are recorded on each draw and exposed through MainYSeparatorLocation.
 */
using System.Collections.Generic;
using System.Drawing;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Chart;
using DRAREREX.Framework.Utility;
using OpenTK.Graphics.OpenGL;

namespace DRAREREX.Framework.UI.GraphicControls.OpenGL.Renderers.Chart
{
	public class ChartBackgroundlRenderer : GraphicControlRenderer, IChartBackgroundlRenderer
	{
		/// <summary>
		/// Set once the sizes are read, so they stay as first read even if the style later names
		/// other images.
		/// </summary>
		private bool _isTextureLoaded;
		private int _xSeparatorWidth;
		private int _ySeparatorHeight;
		private int _yAdditionalSeparatorHeight;
		private IList<int> _ySeparatorsLocation;

		public ChartBackgroundlRenderer()
		{
			_ySeparatorsLocation = new List<int>();
		}

		public void Draw(IChartBackground chart)
		{
			if (chart.Style == null)
				return;

			tryLoadTexture(chart);
			drawYSeporators(chart);
			drawXSeporators(chart);
		}

		public IEnumerable<int> MainYSeparatorLocation
		{
			get { return _ySeparatorsLocation.CreateBufferedIterator(); }
		}

		private void drawYSeporators(IChartBackground chart)
		{
			// Cleared each draw so the list holds only the positions drawn this time.
			_ySeparatorsLocation.Clear();

			int x = 0;
			// With Height 100 and YOffset 20, additional separators go at 80, 40 and 0 and main
			// ones at 60 and 20, which are the ones recorded.
			int y = chart.Height - chart.Style.YOffset;

			int width = chart.ClientSize.Width;

			// White colour so the separator textures are drawn without a tint.
			GL.Color4(1.0f, 1.0f, 1.0f, 1.0f);
			ITexture separatorTexture = CreateTextureFromResource(chart.Style.YSeparator);
			ITexture additionalSeparatorTexture = CreateTextureFromResource(chart.Style.YAdditionalSeparator, true);

			while (y >= 0)
			{
				additionalSeparatorTexture.DrawTiled(new Rectangle(x, y, width, _yAdditionalSeparatorHeight));

				y -= chart.Style.YOffset;
				if (y >= 0)
				{
					separatorTexture.Draw(new Rectangle(x, y, width, _ySeparatorHeight));
					_ySeparatorsLocation.Add(y);
					y -= chart.Style.YOffset;
				}
			}
		}

		private void drawXSeporators(IChartBackground chart)
		{
			// Starts at XOffset, so there is no line at the left edge; a line at exactly the
			// client width is still drawn.
			int x = chart.Style.XOffset;
			int y = 0;

			int height = chart.ClientSize.Height;

			GL.Color4(1.0f, 1.0f, 1.0f, 1.0f);
			ITexture separatorTexture = CreateTextureFromResource(chart.Style.XSeparator);

			while (x <= chart.ClientSize.Width)
			{
				separatorTexture.Draw(new Rectangle(x, y, _xSeparatorWidth, height));
				x += chart.Style.XOffset;
			}
		}

		private void tryLoadTexture(IChartBackground chart)
		{
			if (_isTextureLoaded)
				return;

			_xSeparatorWidth = ResourceManager.GetResourceSize(chart.Style.XSeparator).Width;
			_ySeparatorHeight = ResourceManager.GetResourceSize(chart.Style.YSeparator).Height;
			_yAdditionalSeparatorHeight = ResourceManager.GetResourceSize(chart.Style.YAdditionalSeparator).Height;

			_isTextureLoaded = true;
		}
	}
}
