/*
 * Shared base for backup processors that run the ngpsh shell tool; it stores the typed parameters
 * and the sponsor endpoint string that subclasses put into the command line.
 */
using garvito.ngp.Common;
using garvito.ngp.Common.Backup;

namespace GuiClient.Backup
{
    public abstract class ProcessorBase<TParams> : ShellExecuter
        where TParams : BackupParameters
    {
        protected TParams Parameters { get; private set; }
        protected string _sponsorEndpoints;

        protected ProcessorBase(TParams parameters, string sponsorEndpoints)
        {
            _sponsorEndpoints = sponsorEndpoints;
            Parameters = parameters;
        }
    }
}
