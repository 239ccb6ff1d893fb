/*
 * Gives derived processors their typed parameters, the sponsor endpoints and the root container,
 * all set once by the constructor; Parameters has a private setter.
 */
using DRAREREX.Application.Common;
using DRAREREX.BusinessLayer.Contracts;

namespace DRAREREX.Application.BackupTool.Restore
{
    internal abstract class ProcessorBase<TParams> : ShellExecutor
        where TParams : BackupParameters
    {
        /// <summary>
        /// Root container.
        /// </summary>
        protected readonly IBaseRootContainer _root;
        /// <summary>
        /// Placed after corbaloc: in the ngpsh command line that BackupProcessor builds.
        /// </summary>
        protected readonly string _sponsorEndpoints;
        protected TParams Parameters { get; private set; }

        protected ProcessorBase(TParams parameters, string sponsorEndpoints, IBaseRootContainer root)
        {
           _sponsorEndpoints = sponsorEndpoints;
           Parameters = parameters;
            _root = root;
        }
    }
}
