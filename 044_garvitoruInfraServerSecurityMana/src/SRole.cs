/*
 * Describes a role as an IDL struct: a narrow index, a wide name and comment, four more narrow
 * strings, and a nested SRestrictions holding SLimit entries. The nested struct is marshalled
 * inline at position 7, after all the strings. Changing SRestrictions or SLimit therefore changes
 * this struct's wire form too.
 */
namespace garvito.ru.InfraServer.SecurityManager {
    using System;
    using System.Runtime.InteropServices;
    using Ch.Elca.Iiop.Idl;

    [Serializable()]
    [StructLayout(LayoutKind.Auto)]
    [IdlStructAttribute()]
    [ExplicitSerializationOrdered()]
    [RepositoryIDAttribute("IDL:garvito.ru/InfraServer/SecurityManager/SRole:1.0")]
    public struct SRole : Ch.Elca.Iiop.Idl.IIdlEntity {
        
        [WideCharAttribute(false)]
        [StringValueAttribute()]
        [ExplicitSerializationOrderNr(0)]
        public string index;
        
        [WideCharAttribute(true)]
        [StringValueAttribute()]
        [ExplicitSerializationOrderNr(1)]
        public string name;
        
        [WideCharAttribute(true)]
        [StringValueAttribute()]
        [ExplicitSerializationOrderNr(2)]
        public string comment;
        
        /// <summary>
        /// timezone is kept as free text; the struct does not parse or check it.
        /// </summary>
        [WideCharAttribute(false)]
        [StringValueAttribute()]
        [ExplicitSerializationOrderNr(3)]
        public string timezone;
        
        [WideCharAttribute(false)]
        [StringValueAttribute()]
        [ExplicitSerializationOrderNr(4)]
        public string cloudId;
        
        [WideCharAttribute(false)]
        [StringValueAttribute()]
        [ExplicitSerializationOrderNr(5)]
        public string supervisor;
        
        [WideCharAttribute(false)]
        [StringValueAttribute()]
        [ExplicitSerializationOrderNr(6)]
        public string supervisorExport;
        
        /// <summary>
        /// Being a struct, restrictions is copied by value on assignment, though the limits array
        /// inside it is still shared by reference.
        /// </summary>
        [ExplicitSerializationOrderNr(7)]
        public garvito.ru.InfraServer.SecurityManager.SRestrictions restrictions;

        /// <summary>
        /// Stores every argument as passed, in serialization order 0 to 7.
        /// </summary>
        public SRole(string index, string name, string comment, string timezone, string cloudId, string supervisor, 
                string supervisorExport, garvito.ru.InfraServer.SecurityManager.SRestrictions restrictions) {
            this.index = index;
            this.name = name;
            this.comment = comment;
            this.timezone = timezone;
            this.cloudId = cloudId;
            this.supervisor = supervisor;
            this.supervisorExport = supervisorExport;
            this.restrictions = restrictions;
        }
    }
}
