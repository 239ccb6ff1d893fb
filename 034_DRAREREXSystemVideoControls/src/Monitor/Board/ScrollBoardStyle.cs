/*
 * Serializable set of three element heights for a scroll board, one for each mode its property
 * names list.
 */
using System;

namespace DRAREREX.System.Video.Controls.Monitor.Board
{
	[Serializable]
    public class ScrollBoardStyle
	{
		public int ImageModeElementHeight { get; set; }

        public int TextAndImageModeElementHeight { get; set; }

        public int TextModeElementHeight { get; set; }
	}
}
