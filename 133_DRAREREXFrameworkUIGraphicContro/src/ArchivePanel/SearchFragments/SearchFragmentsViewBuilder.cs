/*
 * Assembles the archive search views through an IUIControlsFactory. The fragments container gets
 * its own skin id, a composite search button and two simple buttons skinned for undo and redo,
 * passed in that order. The result view comes from a single factory call.
 */
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ArchivePanel.SearchFragments;
using DRAREREX.Framework.UI.Contracts.Factories;

namespace DRAREREX.Framework.UI.GraphicControls.ArchivePanel.SearchFragments
{
	public class SearchFragmentsViewBuilder
	{
		public const string SEARCH_VIEW_SKIN_ID = "{5AF9F352-23C5-41C6-A1F9-8FC9DA4C2B97}";
		public const string REDO_BUTTON_SKIN_ID = "{99B77733-BC78-49BB-8EF9-3EB0F89CCA7E}";
		public const string UNDO_BUTTON_SKIN_ID = "{4EB8AA1B-F668-422A-B8E2-FF796E4DC67E}";

		public ISearchFragmensControlContainer BuildSearchFragmentsControlContainer(IUIControlsFactory factory)
		{
			// A null factory fails here, before any control is created.
			factory.ArgumentNotNull("factory");

			return factory.CreateSearchFragmentsControlContainer(
				SEARCH_VIEW_SKIN_ID,
				factory.CreateCompositeBackgroundButton("{26C0C772-74E9-4C00-8225-E633316D1892}"),
				factory.CreateSimpleButton(UNDO_BUTTON_SKIN_ID),
				factory.CreateSimpleButton(REDO_BUTTON_SKIN_ID)
			);
		}

		public ISearchResultView BuildSearchResultView(IUIControlsFactory factory)
		{
			factory.ArgumentNotNull("factory");

			return factory.CreateSearchResultView(
				""
			);
		}
	}
}
