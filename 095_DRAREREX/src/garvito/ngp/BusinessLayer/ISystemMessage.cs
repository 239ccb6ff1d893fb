using System;

namespace garvito.ngp.BusinessLayer
{
    /// <summary>
    /// A message of the system journal as the system message service delivers it.
    /// </summary>
    public interface ISystemMessage
    {
        /// <summary>
        /// Time of the message in UTC.
        /// </summary>
        DateTime Date { get; }
    }
}
