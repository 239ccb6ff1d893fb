/*
 * A serializable set of integer settings for a comment dialog: header height and icon offset,
 * toolbar height, save and primitive button offsets, and side margin. It holds values only, with
 * no defaults beyond zero.
 */
using System;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Comment;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.Comment
{
	[Serializable]
	public class CommentDialogStyle 
	{
	    public int HeaderIconTopOffset { get; set; }
	    public int HeaderHeight { get; set; }
	    public int TopHeaderOffset { get; set; }
	    public int BottomSaveButtonOffset { get; set; }
	    public int BottomPrimitiveButtonOffset { get; set; }
	    public int BotoomToolbarHeight { get; set; }
	    public int OffsetBetweenPrimitiveButton { get; set; }
	    public int SideOffset { get; set; }
	}
}
