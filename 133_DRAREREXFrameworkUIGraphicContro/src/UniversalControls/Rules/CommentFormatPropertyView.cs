/*
 * A text property view whose caption is the comment resource string, set both by attribute and at
 * construction.
 */
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
	[Caption(nameof(StringResources.MessageBoardEditor_Rules_Comment))]
	public class CommentFormatPropertyView : TextPropertyView
	{
		public CommentFormatPropertyView()
		{
			Caption = StringResources.MessageBoardEditor_Rules_Comment;
		}
	}
}
