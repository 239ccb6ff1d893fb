/*
 * Defines two CORBA IDL structs for the trading service, each pairing a name with a CORBA Any
 * value. The attributes make the IIOP marshaller write the fields in a fixed order, name first and
 * then value, and tie each struct to its own repository ID.
 */
namespace omg.org.CosTrading {
    [System.Serializable()]
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
    [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:omg.org/CosTrading/Property:1.0")]
    [Ch.Elca.Iiop.Idl.IdlStructAttribute()]
    [Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered()]
    public struct _Property : Ch.Elca.Iiop.Idl.IIdlEntity {
        /// <summary>
        /// Order number 0 puts the name first on the wire, sent as a narrow-character string rather
        /// than a wide one.
        /// </summary>
        [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]
        [Ch.Elca.Iiop.Idl.StringValueAttribute()]
        [Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
        public string name;
        
        [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(1)]
        public omg.org.CORBA.Any value;
        
        /// <summary>
        /// Stores both arguments as given, without checking them.
        /// </summary>
        public _Property(string name, omg.org.CORBA.Any value) {
            this.name = name;
            this.value = value;
        }
    }
    
    /// <summary>
    /// Policy has the same field layout as _Property, but its different repository ID keeps the two
    /// distinct types in IDL.
    /// </summary>
    [System.Serializable()]
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
    [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:omg.org/CosTrading/Policy:1.0")]
    [Ch.Elca.Iiop.Idl.IdlStructAttribute()]
    [Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered()]
    public struct Policy : Ch.Elca.Iiop.Idl.IIdlEntity {
        [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]
        [Ch.Elca.Iiop.Idl.StringValueAttribute()]
        [Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
        public string name;
        
        [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(1)]
        public omg.org.CORBA.Any value;
        
        public Policy(string name, omg.org.CORBA.Any value) {
            this.name = name;
            this.value = value;
        }
    }
}
