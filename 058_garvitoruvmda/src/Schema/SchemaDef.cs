/*
 * Declares the .NET side of a CORBA abstract interface for IIOP.NET remoting. Each method stands
 * for the IDL operation named in its FromIdlName attribute. The attributes tell the IIOP.NET
 * runtime how to marshal arguments, results and raised exceptions. There is no logic here: calls
 * on an implementing reference cross over IIOP to the implementing object.
 */
namespace garvito.ru.vmda.Schema {
    using Ch.Elca.Iiop.Idl;
    
    
    /// <summary>
    /// The repository ID identifies this type on the wire and must match the ID the peer uses for
    /// the same interface.
    /// </summary>
    [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/vmda/Schema/SchemaDef:1.0")]
    [Ch.Elca.Iiop.Idl.InterfaceTypeAttribute(Ch.Elca.Iiop.Idl.IdlTypeInterface.AbstractInterface)]
    public interface SchemaDef : Ch.Elca.Iiop.Idl.IIdlEntity {
        /// <summary>
        /// StringValue with WideChar(false) maps the .NET string to an IDL narrow string rather
        /// than a wstring; the same pairing recurs on every string parameter below.
        /// </summary>
        [return: Ch.Elca.Iiop.Idl.StringValueAttribute()]
        [return: Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
        [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("GetName")]
        string GetName([Ch.Elca.Iiop.Idl.WideCharAttribute(false)] [Ch.Elca.Iiop.Idl.StringValueAttribute()] string sLanguage);
        
        [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("AcquireImageID")]
        int AcquireImageID([Ch.Elca.Iiop.Idl.StringValueAttribute()] [Ch.Elca.Iiop.Idl.WideCharAttribute(false)] string sFunctionName, garvito.ru.vmda.Schema.ImageTraits theImageTraits);
        
        /// <summary>
        /// These attributes list the IDL user exceptions this operation may raise, which reach the
        /// caller as those types; operations without them, such as AcquireImageID, declare none.
        /// </summary>
        [Ch.Elca.Iiop.Idl.ThrowsIdlExceptionAttribute(typeof(garvito.ru.vmda.InvalidIdentifier))]
        [Ch.Elca.Iiop.Idl.ThrowsIdlExceptionAttribute(typeof(garvito.ru.vmda.DataBaseError))]
        [Ch.Elca.Iiop.Idl.ThrowsIdlExceptionAttribute(typeof(garvito.ru.vmda.InvalidType))]
        [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("AcquireImageFunctionID")]
        int AcquireImageFunctionID([Ch.Elca.Iiop.Idl.StringValueAttribute()] [Ch.Elca.Iiop.Idl.WideCharAttribute(false)] string sFunctionName, int nImageID, garvito.ru.vmda.Schema.EIntegralFunction theIntegralFunction);
        
        [Ch.Elca.Iiop.Idl.ThrowsIdlExceptionAttribute(typeof(garvito.ru.vmda.InvalidName))]
        [Ch.Elca.Iiop.Idl.ThrowsIdlExceptionAttribute(typeof(garvito.ru.vmda.DataBaseError))]
        [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("AcquireObjectClassID")]
        int AcquireObjectClassID([Ch.Elca.Iiop.Idl.StringValueAttribute()] [Ch.Elca.Iiop.Idl.WideCharAttribute(false)] string sObjectClassName);
        
        [Ch.Elca.Iiop.Idl.ThrowsIdlExceptionAttribute(typeof(garvito.ru.vmda.InvalidIdentifier))]
        [Ch.Elca.Iiop.Idl.ThrowsIdlExceptionAttribute(typeof(garvito.ru.vmda.DataBaseError))]
        [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("AcquireObjectClassValueID")]
        int AcquireObjectClassValueID(int nObjectClassID, [Ch.Elca.Iiop.Idl.StringValueAttribute()] [Ch.Elca.Iiop.Idl.WideCharAttribute(false)] string sValueName, garvito.ru.vmda.Schema.EValueType theValueType, bool bIsVolatile);
        
        [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("SetName")]
        void SetName([Ch.Elca.Iiop.Idl.StringValueAttribute()] [Ch.Elca.Iiop.Idl.WideCharAttribute(false)] string sLanguage, [Ch.Elca.Iiop.Idl.StringValueAttribute()] [Ch.Elca.Iiop.Idl.WideCharAttribute(false)] string sName);
        
        /// <summary>
        /// IdlSequence(0L) marks an unbounded IDL sequence, so the byte array travels as a sequence
        /// of octets of any length.
        /// </summary>
        [return: Ch.Elca.Iiop.Idl.IdlSequenceAttribute(0L)]
        [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("GetXML")]
        byte[] GetXML();
        
        /// <summary>
        /// The array is an IDL out parameter: an unbounded sequence of narrow strings that the
        /// callee fills and the caller receives.
        /// </summary>
        [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("GetCameraList")]
        void GetCameraList([Ch.Elca.Iiop.Idl.WideCharAttribute(false)] [Ch.Elca.Iiop.Idl.IdlSequenceAttribute(0L)] [Ch.Elca.Iiop.Idl.StringValueAttribute()] out string[] aCameraID);
    }
}
