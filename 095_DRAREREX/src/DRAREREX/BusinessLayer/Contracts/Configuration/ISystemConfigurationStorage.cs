using System;
using System.IO;
using System.Threading.Tasks;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.Contracts.Configuration
{
    /// <summary>
    /// Defines system configuration storage remote access service.
    /// </summary>
    public partial interface ISystemConfigurationStorage : IDisposable
    {
        /// <summary>
        /// Gets configuration storage root path.
        /// </summary>
        string RootPath { get; }

        /// <summary>
        /// Gets configuration storage server domain.
        /// </summary>
        string Domain { get; }


        /// <summary>
        /// Raises after failing of saving data to server.
        /// </summary>
        event EventHandler CommittingDeferredChangesFailed;

        /// <summary>
        /// Determines whether any data is left to save.
        /// </summary>
        /// <returns>
        ///     <c>true</c> if there are any incomplete deferred save changes; otherwise, <c>false</c>.
        /// </returns>
        bool AnyIncompleteDeferredSaveChanges();

        /// <summary>
        /// Reads a node value deserialized with the given format; returns false and leaves value at
        /// its default when the node cannot be read, so callers must check the result rather than
        /// the value.
        /// </summary>
        bool TryGetValue<T>(string node, SerializationFormat serializationFormat, out T value);

        /// <summary>
        /// Saves the node value.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="value">The value to save.</param>
        /// <param name="saveSync">if set to <c>true</c> [save synchronous].</param>
        /// <param name="serializationFormat"></param>
        void SaveNodeValue(string node, object value, bool saveSync = false, SerializationFormat serializationFormat = SerializationFormat.Default);

        /// <summary>
        /// Saves the node stream.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="stream">The stream to save.</param>
        /// <param name="saveSync">if set to <c>true</c> [save synchronous].</param>
        void SaveNodeStream(string node, Stream stream, bool saveSync = false);

        /// <summary>
        /// Starts a batch that collects several node writes so they can be saved together by
        /// SaveBatch or SaveBatchAsync instead of one call per node.
        /// </summary>
        SaveBatch BeginSave();

        /// <summary>
        /// Saves a batch asynchronously; overwrite is false by default.
        /// </summary>
        Task SaveBatchAsync(SaveBatch batch, bool overwrite = false);
        /// <summary>
        /// Saves a batch synchronously; overwrite is false by default, as in the asynchronous form.
        /// </summary>
        void SaveBatch(SaveBatch batch, bool overwrite = false);
    }
}
