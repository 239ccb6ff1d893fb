namespace DRAREREX.Application.Common.VideoWalls
{
    /// <summary>
    /// The command a video wall message carries, written as one byte by VideoWallSerializer.SerializeCommand
    /// and read back by GetCommandAction.
    /// </summary>
    public enum VideoWallCommandType : byte
    {
        Undefined = 0,

        // GetCommandAction answers a message too short to hold a command with None, which
        // VideoWallsController ignores as Undefined: one value under two names.
        None = Undefined,

        CloseAdditionalForm = 1,
        ChangeLayout = 2,
        IdentifyMonitors = 3
    }
}
