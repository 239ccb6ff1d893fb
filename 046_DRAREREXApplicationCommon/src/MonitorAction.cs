namespace DRAREREX.Application.Common
{
    /// <summary>
    /// The camera action a MonitorCamActionParams asks of a monitor window (ManagementApi.MonitorCamAction):
    /// add, remove or activate cameras, take them into or out of the archive, play or stop it.
    /// </summary>
    public enum MonitorAction
    {
        Add,
        Remove,
        RemoveAll,
        ActivateCam,
        GoArch,
        LeaveArch,
        LeaveArchAll,
        Play,
        PlayStop
    }
}
