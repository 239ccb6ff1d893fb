/*
 * States for showing video channels: all of them, none, or only the selected ones.
 */
namespace DRAREREX.System.Video.Contracts.Controls.Monitor
{
    public enum VideoChannelsVisibility
    {
        Visible,
        Invisible,
        OnlySelectedVisible
    }
}
