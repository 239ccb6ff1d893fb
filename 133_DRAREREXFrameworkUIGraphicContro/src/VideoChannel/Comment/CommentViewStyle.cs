/*
 * A serializable ICommentViewStyle holding the offsets, collapsed height and default width that
 * CommentView uses for layout, collapsing and title measurement. Every value defaults to zero.
 */
using System;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Comment;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.Comment
{
	[Serializable]
	public class CommentViewStyle : ICommentViewStyle
	{
        public int TopTitleOffset { get; set; }
        public int SideButtonOffset { get; set; }
        public int LeftOffset { get; set; }
        public int TopTextOffset { get; set; }
        public int HiddenHeight { get; set; }
        public int DeafultWidth { get; set; }
	}
}
