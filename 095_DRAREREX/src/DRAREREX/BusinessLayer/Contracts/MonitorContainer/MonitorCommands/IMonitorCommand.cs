/*
 * A unit of monitor work, run by calling Execute.
 */
namespace DRAREREX.BusinessLayer.Contracts.MonitorContainer.MonitorCommands
{
    internal interface IMonitorCommand
    {
        void Execute();
    }
}
