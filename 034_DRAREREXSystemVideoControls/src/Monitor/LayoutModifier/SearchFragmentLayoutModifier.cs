namespace DRAREREX.System.Video.Controls.Monitor.LayoutModifier
{
	using global::System.Drawing;
	using Framework.UI.Contracts.LayoutManager;
	using Framework.UI.Contracts.Zoom;
	using Framework.BaseUtils;
	using BusinessLayer.Contracts;
	using Framework.Utility;
	using Video.Contracts.Controls.Monitor;

	/// <summary>
	/// Sizes one zoomed cell as a rectangle anchored at the top-left, with width stepping through
	/// 0.4, 0.6 and 0.85 and height equal to that width divided by an aspect ratio fixed at
	/// construction from the caller's ratio and the view's root pane. Layout methods set the
	/// current step and rebuild the layout; IsNextZoomPossible, GetExpand and ModifierType read it,
	/// so the order of calls on one instance decides the results.
	/// </summary>
	internal class SearchFragmentLayoutModifier : ISearchFragmentLayoutModifier
	{
		private const float FIRST_PROPORTION = 0.4f;
		private const float SECOND_PROPORTION = 0.6f;
		private const float THIRD_PROPORTION = 0.85f;
		private readonly IVideoMonitorView _view;
		/// <summary>
		/// Each instance keeps its own current step and ratio. A new instance starts with no
		/// step chosen.
		/// </summary>
		private float _ratio;

		/// <summary>
		/// -1 is below every step: ZoomOut reports not possible and ZoomIn possible, and
		/// getNextPortion and getInitPortion (for an unlisted type) both turn it into 0.4.
		/// </summary>
		private float _currentProportion = -1;

		public SearchFragmentLayoutModifier(IVideoMonitorView view, float ratio)
		{
			_view = Guard.ArgumentNotNull(view, nameof(view));
			// A zero ratio falls back to 1.25; otherwise ratio 2 with a 980×600 root pane gives 2
			// × 600 / (980 - 180) = 1.5.
			_ratio = ratio == 0 ? 1.25f : ratio * _view.GetRootPane().Height / (_view.GetRootPane().Width - 180);
		}

		public RectangleF[] GetInitLayout(RectangleF[] startLayout, int zoomInIndex, ModifierType modifierType)
		{
			_currentProportion = getInitPortion(modifierType);
			return createLayout(startLayout, zoomInIndex);
		}

		public RectangleF[] GetExpand(RectangleF[] startLayout, int zoomInIndex)
		{
			RectangleF[] rectangles = startLayout;
			// From no step this runs three times (0.4, 0.6, 0.85), from 0.4 twice; each pass
			// rebuilds from the previous result and changes only the zoomed cell.
			while (IsNextZoomPossible(ZoomType.ZoomIn))
			{
				rectangles = GetModifiedLayout(rectangles, zoomInIndex, ZoomType.ZoomIn);
			}

			return rectangles;
		}

		public RectangleF[] GetModifiedLayout(RectangleF[] startLayout, int zoomInIndex, ZoomType zoomType)
		{
			_currentProportion = getProportion(zoomType);
			return createLayout(startLayout, zoomInIndex);
		}

		public RectangleF[] GetCollapse(RectangleF[] startLayout, int zoomInIndex)
		{
			_currentProportion = FIRST_PROPORTION;
			return createLayout(startLayout, zoomInIndex);
		}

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
			}

			// Unknown zoom types report no further step.
			return false;
		}

		public ModifierType ModifierType
		{
			get
			{
				ModifierType modifierType = ModifierType.Minimized;

				// Exact == holds because the field is only ever set to one of the constants or -1;
				// both 0.4 and -1 report Minimized.
				if (_currentProportion == SECOND_PROPORTION)
				{
					modifierType = ModifierType.Maximized;
				}

				if (_currentProportion == THIRD_PROPORTION)
				{
					modifierType = ModifierType.Full;
				}

				return modifierType;
			}
		}

		private RectangleF[] createLayout(RectangleF[] startLayout, int zoomInIndex)
		{
			RectangleF[] rectangles = new RectangleF[startLayout.Length];
			for (int i = 0; i < startLayout.Length; i++)
			{
				if (zoomInIndex == i)
				{
					// Width 0.6 with ratio 1.5 gives a 0.6 × 0.4 cell at the origin.
					rectangles[zoomInIndex] = new RectangleF(0, 0, _currentProportion, _currentProportion / _ratio);
				}
				else
				{
					rectangles[i] = startLayout[i];
				}
			}

			return rectangles;
		}

		private float getInitPortion(ModifierType modifierType)
		{
			switch (modifierType)
			{
				case ModifierType.Minimized:
					return FIRST_PROPORTION;
				case ModifierType.Maximized:
					return SECOND_PROPORTION;
				case ModifierType.Full:
					return THIRD_PROPORTION;
			}

			// Unlisted types keep the current step, or start at 0.4 if none is chosen yet.
			if (_currentProportion < 0)
			{
				return FIRST_PROPORTION;
			}

			return _currentProportion;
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
			}

			// Unknown zoom types leave the step unchanged.
			return _currentProportion;
		}

		/// <summary>
		/// 0.85 steps down to 0.6; 0.6, 0.4 and -1 all go to 0.4.
		/// </summary>
		private float getPreviousPortion()
		{
			if (MathHelper.FloatEqual(_currentProportion, SECOND_PROPORTION))
			{
				return FIRST_PROPORTION;
			}

			if (MathHelper.FloatEqual(_currentProportion, THIRD_PROPORTION))
			{
				return SECOND_PROPORTION;
			}

			return FIRST_PROPORTION;
		}

		/// <summary>
		/// -1 steps to 0.4, 0.4 to 0.6, and anything else to 0.85.
		/// </summary>
		private float getNextPortion()
		{
			if (_currentProportion < 0)
			{
				return FIRST_PROPORTION;
			}

			if (MathHelper.FloatEqual(_currentProportion, FIRST_PROPORTION))
			{
				return SECOND_PROPORTION;
			}

			return THIRD_PROPORTION;
		}
	}
}
