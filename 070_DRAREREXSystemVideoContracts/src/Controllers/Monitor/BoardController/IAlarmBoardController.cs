namespace DRAREREX.System.Video.Contracts.Controllers.Monitor.BoardController
{
    /// <summary>
    /// Controller of an alarm board; the monitor tells its alarm clicks from other boards' by this type.
    /// </summary>
    public interface IAlarmBoardController : IBoardController
    {
    }
}
