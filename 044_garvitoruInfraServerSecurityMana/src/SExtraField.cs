/*
 * Holds one name/value pair of wide strings as an IDL struct. Arrays of it travel inside SUser as
 * an unbounded sequence.
 */
namespace garvito.ru.InfraServer.SecurityManager {
    using System;
    using System.Runtime.InteropServices;
    using Ch.Elca.Iiop.Idl;

    [Serializable()]
    [StructLayout(LayoutKind.Auto)]
    [IdlStructAttribute()]
    [ExplicitSerializationOrdered()]
    [RepositoryIDAttribute("IDL:garvito.ru/InfraServer/SecurityManager/SExtraField:1.0")]
    public struct SExtraField : Ch.Elca.Iiop.Idl.IIdlEntity {
        
        [WideCharAttribute(true)]
        [StringValueAttribute()]
        [ExplicitSerializationOrderNr(0)]
        public string fieldName;
        
        [WideCharAttribute(true)]
        [StringValueAttribute()]
        [ExplicitSerializationOrderNr(1)]
        public string fieldValue;

        /// <summary>
        /// Both strings are stored as passed; duplicate names are not detected at this level.
        /// </summary>
        public SExtraField(string fieldName, string fieldValue) {
            this.fieldName = fieldName;
            this.fieldValue = fieldValue;
        }
    }
}
