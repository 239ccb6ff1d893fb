using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Norvivio.Bl.Discovery;

namespace garvito.ngp.BusinessLayer
{
    /// <summary>
    /// A business object that can detect the model of its device: a full run raises
    /// AutodetectFinished when done, and Probe asks the device at the given connection for its
    /// description.
    /// </summary>
    public interface IAutodetect
    {
        event EventHandler AutodetectFinished;

        void StartAutodetect();

        /// <summary>
        /// Drops the result of an earlier run.
        /// </summary>
        void Reset();

        Task<IEnumerable<DeviceDescription>> Probe(string connectionInfo, string brand, CancellationToken token);
    }
}
