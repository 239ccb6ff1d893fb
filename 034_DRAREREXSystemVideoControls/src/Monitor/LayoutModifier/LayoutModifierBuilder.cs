/*
 * Creates the three monitor layout modifiers; only the search-fragment modifier needs the monitor
 * view, which the builder holds and passes on.
 */
namespace DRAREREX.System.Video.Controls.Monitor.LayoutModifier
{
	using Framework.BaseUtils;
	using Framework.UI.Contracts.LayoutManager;
	using Video.Contracts.Controls.Monitor;

	public class LayoutModifierBuilder : ILayoutModifierBuilder
	{
		private readonly IVideoMonitorView _view;

		public LayoutModifierBuilder(IVideoMonitorView view)
		{
			// Checked once here with Guard.ArgumentNotNull and handed to every search-fragment
			// modifier.
			_view = Guard.ArgumentNotNull(view, nameof(view));
		}

		/// <summary>
		/// Every call makes a new modifier with its own ratio and proportion.
		/// </summary>
		public ISearchFragmentLayoutModifier CreateSearchFragmentLayoutModifier(float ratio)
		{
			return new SearchFragmentLayoutModifier(_view, ratio);
		}

		/// <summary>
		/// Returns a new instance on each call; this modifier takes no arguments.
		/// </summary>
		public ILayoutEditingZoomStepLayoutModifier CreateLayoutEditingZoomStepLayoutModifier()
		{
			return new LayoutEditingZoomStepLayoutModifier();
		}

		public IImmersionLayoutModifier CreateImmersionLayoutModifier()
		{
			return new ImmersionLayoutModifier();
		}
	}
}
