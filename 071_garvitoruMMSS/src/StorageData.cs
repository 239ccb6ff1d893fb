/*
 * IIOP.NET mappings of IDL types for storage queries: a struct carrying capacity, free size and an
 * EGetSpaceError code, and enums for space errors, reindex kind and storage traits.
 */
using System;
using System.Runtime.InteropServices;
using Ch.Elca.Iiop.Idl;

namespace garvito.ru.MMSS {
    [Serializable, StructLayout(LayoutKind.Auto), ExplicitSerializationOrdered, IdlStruct]
    [RepositoryID("IDL:garvito.ru/MMSS/SpaceInfo:1.0")]
    public struct SpaceInfo : IIdlEntity {
        /// <summary>
        /// Order numbers 0 to 2 set the sequence in which fields are marshalled, so they must match
        /// the IDL struct rather than rely on the C# declaration order.
        /// </summary>
        [ExplicitSerializationOrderNr(0)]
        public Int64 capacity;
        [ExplicitSerializationOrderNr(1)]
        public Int64 freeSize;
        [ExplicitSerializationOrderNr(2)]
        public EGetSpaceError _error;
        public SpaceInfo(Int64 capacity, Int64 freeSize, EGetSpaceError _error) {
            this.capacity = capacity;
            this.freeSize = freeSize;
            this._error = _error;
        }
    }

    [Serializable, IdlEnum]
    [RepositoryID("IDL:garvito.ru/MMSS/EGetSpaceError:1.0")]
    public enum EGetSpaceError {
        /// <summary>
        /// Members take default values counting from 0, so OK is 0; reordering them changes their
        /// numeric values.
        /// </summary>
        OK,
        NOT_FOUND,
        PERMISSIONS_ERROR,
        NOT_SUPPORTED,
        TRY_LATER,
    }

    [Serializable, IdlEnum]
    [RepositoryID("IDL:garvito.ru/MMSS/EReindexType:1.0")]
    public enum EReindexType {
        RT_FULL,
    }

    [Serializable, IdlEnum]
    [RepositoryID("IDL:garvito.ru/MMSS/EStorageTrait:1.0")]
    public enum EStorageTrait {
        ST_RANDOM_RECORDING,
    }
}
