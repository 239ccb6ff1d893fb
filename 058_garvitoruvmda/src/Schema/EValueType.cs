/*
 * IDL enum sent by ordinal, matching the hex values noted beside each member; inserting or
 * reordering members shifts them.
 */
using System;
using Ch.Elca.Iiop.Idl;

namespace garvito.ru.vmda.Schema
{
    [RepositoryID("IDL:garvito.ru/vmda/Schema/EValueType:1.0")]
    [Serializable]
    [IdlEnum]
    public enum EValueType
    {
        EPVTBool,       // 0x0
        EPVTChar,       // 0x1
        EPVTShort,      // 0x2
        EPVTInt,        // 0x3
        EPVTReal        // 0x4
    }
}
