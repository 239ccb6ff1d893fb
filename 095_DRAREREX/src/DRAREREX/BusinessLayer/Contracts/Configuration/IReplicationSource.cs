namespace DRAREREX.BusinessLayer.Contracts.Configuration
{
    using System;
    using DynamicData;

    /// <summary>
    /// Defines a stream's replication source.
    /// </summary>
    /// <remarks>
    /// Gives information about a configuration unit that is a stream's replication source.
    /// </remarks>
    public partial interface IReplicationSource
    {
        /// <summary>
        /// Gets a configuration unit uid.
        /// </summary>
        string Uid { get; }

        /// <summary>
        /// Gets a configuration unit access address.
        /// </summary>
        string AccessPoint { get; }

        /// <summary>
        /// Gets a configuration unit that is a stream's replication source.
        /// </summary>
        IUnitTypeDescriptor Node { get; }

        /// <summary>
        /// Gets a collection of changes of cameras bound to this archive.
        /// </summary>
        /// <remarks>The set can be changed as well when the list of cameras is modified.</remarks>
        IObservable<IChangeSet<IVideoSourceUnitTypeDescriptor, string>> BoundCameras { get; }
    }
}
