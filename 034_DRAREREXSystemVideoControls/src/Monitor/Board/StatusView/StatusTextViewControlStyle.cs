/*
 * Serializable holder of three image name strings, one each for the red, green and yellow status,
 * exposed through IStatusTextViewControlStyle.
 */
using System;
using DRAREREX.System.Video.Contracts.Controls.Boards;

namespace DRAREREX.System.Video.Controls.Monitor.Board.StatusView
{
    [Serializable]
    public class StatusTextViewControlStyle : IStatusTextViewControlStyle
    {
        public string RedStatusImage { get; set; }
        public string GreenStatusImage { get; set; }
        public string YellowStatusImage { get; set; }
    }
}
