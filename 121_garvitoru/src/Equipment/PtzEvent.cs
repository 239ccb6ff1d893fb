using System;
using System.Runtime.InteropServices;
using Ch.Elca.Iiop.Idl;

namespace garvito.ru.Equipment
{
    /// <summary>
    /// The PTZ event record that AsipDatabase stores and pages (InsertPtzEvent, QueryPtzEventsPortion); declared
    /// nowhere else, it carries only what those two operations name: its IDL type.
    /// </summary>
    [StructLayout(LayoutKind.Auto), Serializable]
    [RepositoryIDAttribute("IDL:garvito.ru/Equipment/PtzEvent:1.0")][IdlStructAttribute][ExplicitSerializationOrdered]
    public struct PtzEvent : IIdlEntity
    {
    }
}
