using System;

namespace DRAREREX.BusinessLayer.Contracts.DeadlineService
{
    /// <summary>
    /// Gives the deadline of a server call from the client (service) making it and the kind of call.
    /// </summary>
    public interface IDeadlineService
    {
        /// <summary>
        /// The UTC moment by which the call must end.
        /// </summary>
        DateTime Deadline(object client, EServiceOpertions operation = EServiceOpertions.Default);

        /// <summary>
        /// The UTC moment timeout from now.
        /// </summary>
        DateTime Deadline(TimeSpan timeout);

        /// <summary>
        /// Deadline of a call that sends the given request, e.g. a configuration change.
        /// </summary>
        DateTime Deadline(object client, Google.Protobuf.IMessage request);

        /// <summary>
        /// The time the call may take, in seconds.
        /// </summary>
        int Timeout(object client, EServiceOpertions operation = EServiceOpertions.Default);
    }
}
