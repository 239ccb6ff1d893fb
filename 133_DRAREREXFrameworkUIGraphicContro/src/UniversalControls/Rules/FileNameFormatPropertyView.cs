/*
 * A text property view captioned with the file-name column header resource, set both by attribute
 * and at construction.
 */
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
	[Caption(nameof(StringResources.FileBrowser_FileNameColumnHeader_Text))]
	public class FileNameFormatPropertyView : TextPropertyView
	{
		public FileNameFormatPropertyView()
		{
			Caption = StringResources.FileBrowser_FileNameColumnHeader_Text;
		}
	}
}
