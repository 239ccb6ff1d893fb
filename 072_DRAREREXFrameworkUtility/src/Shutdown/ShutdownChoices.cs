namespace DRAREREX.Framework.Utility.Shutdown
{
    /// <summary>
    /// What the user chose on leaving the login window: None just closes it, Exit leaves the
    /// client started as the shell, Close and ForceClose close the client, and Shutdown, Restart
    /// and Logoff act on the machine or the user's session.
    /// </summary>
    public enum ShutdownChoices
    {
        None,
        Exit,
        Close,
        ForceClose,
        Shutdown,
        Restart,
        Logoff
    }
}
