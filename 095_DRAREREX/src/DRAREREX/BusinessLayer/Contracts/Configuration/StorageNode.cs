using System;
using System.Runtime.CompilerServices;

namespace DRAREREX.BusinessLayer.Contracts.Configuration
{
    /// <summary>
    /// An item to be save/restore from configation
    /// </summary>
    /// <typeparam name="T">Type to save/restore</typeparam>
    public struct StorageNode<T>
    {
        public string Key { get; set; }
        public string Revision { get; set; }
        public T Value { get; set; }

        /// <summary>
        /// Without a revision argument, Revision stays null, so the node reports Invalid rather
        /// than NotFound; Value keeps its type's default.
        /// </summary>
        public StorageNode(string key, string revision = null)
            : this()
        {
            Key = key;
            Revision = revision;
        }

        /// <summary>
        /// Only the record's key and revision are taken; Value stays at default.
        /// </summary>
        public StorageNode(SharedStorage.Record record)
           : this(record.Key, record.Revision)
        {
        }

        /// <summary>
        /// The record is not existed in the configuration.
        /// </summary>
        public bool NotFound => Revision == "";

        /// <summary>
        /// The record is corrupted on deserialization from the configuration.
        /// </summary>
        public bool Invalid => Revision == null;
    }
}
