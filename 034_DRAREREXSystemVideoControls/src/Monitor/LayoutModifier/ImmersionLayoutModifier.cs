/*
 * Computes immersion layouts where one cell spans the full width in a vertically centred band
 * whose height steps between 0.4, 2/3 and 1 of the area. GetInitLayout and SetCollapse reset the
 * band to 2/3, GetModifiedLayout moves one step in or out, and IsNextZoomPossible reports whether
 * another step exists. All of them share the mutable _currentProportion, so one instance tracks
 * one zoom sequence. Other cells are copied unchanged into a new array, leaving the input
 * untouched.
 */
namespace DRAREREX.System.Video.Controls.Monitor.LayoutModifier
{
	using global::System.Drawing;
	using Framework.UI.Contracts.LayoutManager;
	using Framework.UI.Contracts.Zoom;
	using Framework.BaseUtils;
	using Framework.Utility;

	internal class ImmersionLayoutModifier : IImmersionLayoutModifier
	{
		private const float FIRST_PROPORTION = 0.4f;
		private const float SECOND_PROPORTION = 2f / 3f;
		private const float THIRD_PROPORTION = 1f;

		/// <summary>
		/// Stays 0 until one of the layout methods sets it; read by IsNextZoomPossible and
		/// createLayout.
		/// </summary>
		private float _currentProportion;

		public bool IsNextZoomPossible(ZoomType zoomType)
		{
			switch (zoomType)
			{
				case ZoomType.ZoomOut:
				{
					return _currentProportion > FIRST_PROPORTION;
				}
				case ZoomType.ZoomIn:
				{
					return _currentProportion < THIRD_PROPORTION;
				}
				default:
					Guard.ThrowValueNotSupported(zoomType, nameof(ZoomType));
					return false;
			}
		}

		public RectangleF[] GetInitLayout(RectangleF[] startLayout, int zoomInIndex)
		{
			_currentProportion = SECOND_PROPORTION;
			return createLayout(startLayout, zoomInIndex);
		}

		public RectangleF[] GetModifiedLayout(RectangleF[] startLayout, int zoomInIndex, ZoomType zoomType)
		{
			_currentProportion = getProportion(zoomType);
			return createLayout(startLayout, zoomInIndex);
		}

		public RectangleF[] SetCollapse(RectangleF[] startLayout, int zoomInIndex)
		{
			_currentProportion = SECOND_PROPORTION;
			return createLayout(startLayout, zoomInIndex);
		}

		private RectangleF[] createLayout(RectangleF[] startLayout, int zoomInIndex)
		{
			RectangleF[] rectangles = new RectangleF[startLayout.Length];
			for (int i = 0; i < startLayout.Length; i++)
			{
				// An index outside the array matches no i, so the result is a plain copy.
				if (zoomInIndex == i)
				{
					// Full width, height equal to the proportion, centred vertically: for 2/3, y =
					// (1 - 0.667) / 2 ≈ 0.167; for 0.4, y = 0.3; for 1, y = 0.
					rectangles[zoomInIndex] = new RectangleF(0, (1f - _currentProportion) / 2f, 1, _currentProportion);
				}
				else
				{
					rectangles[i] = startLayout[i];
				}
			}

			return rectangles;
		}

		private float getProportion(ZoomType zoomType)
		{
			switch (zoomType)
			{
				case ZoomType.ZoomOut:
				{
					return getPreviousPortion();
				}
				case ZoomType.ZoomIn:
				{
					return getNextPortion();
				}
				default:
					Guard.ThrowValueNotSupported(zoomType, nameof(ZoomType));
					return _currentProportion;
			}
		}

		/// <summary>
		/// Zooming out goes from 1 to 2/3, and from any other value (2/3 or 0.4) to 0.4.
		/// </summary>
		private float getPreviousPortion()
		{
			if (!MathHelper.FloatEqual(_currentProportion, THIRD_PROPORTION))
			{
				return FIRST_PROPORTION;
			}

			return SECOND_PROPORTION;
		}

		/// <summary>
		/// Zooming in goes from 0.4 to 2/3, and from any other value to 1.
		/// </summary>
		private float getNextPortion()
		{
			if (!MathHelper.FloatEqual(_currentProportion, FIRST_PROPORTION))
			{
				return THIRD_PROPORTION;
			}

			return SECOND_PROPORTION;
		}
	}
}
