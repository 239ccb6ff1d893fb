/*
 * A boolean rule property whose caption, set both by attribute and constructor, is the localized
 * add-bookmark-markers text.
 */
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
	[Caption(nameof(StringResources.ArchiveExportNotes_ExportNotesDialog_AddBookmarkMarkers))]
	public class HighlightAreasPropertyView : BoolPropertyView
	{
		public HighlightAreasPropertyView()
		{
			Caption = StringResources.ArchiveExportNotes_ExportNotesDialog_AddBookmarkMarkers;
		}
	}
}
