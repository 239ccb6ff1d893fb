/*
 * Maps IDL types from the garvito.ru/MMSS module onto .NET so that IIOP.NET can marshal them over
 * CORBA: three enums and the EndpointSettings remote interface. Each type's RepositoryIDAttribute
 * string is what binds it to its IDL counterpart at run time. Every string return or parameter is
 * marked StringValue with WideChar(false), so it travels as a narrow IDL string rather than a
 * wstring.
 */
namespace garvito.ru.MMSS
{
using Ch.Elca.Iiop;
using Ch.Elca.Iiop.CorbaObjRef;
using Ch.Elca.Iiop.Idl;
using Ch.Elca.Iiop.MessageHandling;
using Ch.Elca.Iiop.Services;
using omg.org.CORBA;
using omg.org.IOP;
using System;
using System.Runtime.InteropServices;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Activation;
using System.Runtime.Remoting.Contexts;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Metadata;
using System.Runtime.Remoting.Proxies;

///<summary>Code for enum garvito.ru.MMSS.EParserType.</summary>
[Serializable]
[IdlEnumAttribute()]
[RepositoryIDAttribute(@"IDL:garvito.ru/MMSS/EParserType:1.0")]
public enum EParserType {
    /// <summary>
    /// CDR encodes an IDL enum as its ordinal in declaration order, so these members must stay
    /// contiguous from 0 and keep this order, or the remote side decodes a different member.
    /// </summary>
    EINTERNAL = 0,
    EAXIS_VIDEO = 1,
    EAXIS_AUDIO = 2,
    EJFIF = 3,
    EINTELLECT = 4,
    EWAVECAM = 5,
    EAXIS_H264_VIDEO = 6,
}

///<summary>Code for enum garvito.ru.MMSS.EQoSRequestType.</summary>
[Serializable]
[IdlEnumAttribute()]
[RepositoryIDAttribute(@"IDL:garvito.ru/MMSS/EQoSRequestType:1.0")]
public enum EQoSRequestType {
    /// <summary>
    /// Ordinals are sent on the wire, so values 0 to 3 must match the IDL declaration order.
    /// </summary>
    EQOS_ALL = 0,
    EQOS_NONE = 1,
    EQOS_KEYFRAME = 2,
    EQOS_PERIOD = 3,
}

///<summary>Code for enum garvito.ru.MMSS.ESharedMemory.</summary>
[Serializable]
[IdlEnumAttribute()]
[RepositoryIDAttribute(@"IDL:garvito.ru/MMSS/ESharedMemory:1.0")]
public enum ESharedMemory {
    /// <summary>
    /// As with the other enums, a member's position in the IDL decides its value, so inserting a
    /// member here shifts every later one.
    /// </summary>
    ESHM_ANY = 0,
    ESHM_MMF = 1,
    ESHM_DRAREREX = 2,
}

///<summary>Code for interface garvito.ru.MMSS.EndpointSettings.</summary>
[Ch.Elca.Iiop.Idl.InterfaceTypeAttribute(IdlTypeInterface.ConcreteInterface)]
[RepositoryIDAttribute(@"IDL:garvito.ru/MMSS/EndpointSettings:1.0")]
public interface EndpointSettings : IIdlEntity {

    ///<summary>c# method for IDL method garvito.ru.MMSS.EndpointSettings.GetUser.</summary>
    [FromIdlNameAttribute("GetUser")]
    [return : StringValueAttribute, WideCharAttribute(false)]
    string GetUser();

    ///<summary>c# method for IDL method garvito.ru.MMSS.EndpointSettings.GetPassword.</summary>
    [FromIdlNameAttribute("GetPassword")]
    [return : StringValueAttribute, WideCharAttribute(false)]
    string GetPassword();

    ///<summary>c# method for IDL method garvito.ru.MMSS.EndpointSettings.GetResource.</summary>
    [FromIdlNameAttribute("GetResource")]
    [return : StringValueAttribute, WideCharAttribute(false)]
    string GetResource();

    ///<summary>c# method for IDL method garvito.ru.MMSS.EndpointSettings.GetParserType.</summary>
    [FromIdlNameAttribute("GetParserType")]
    garvito.ru.MMSS.EParserType GetParserType();

    ///<summary>c# method for IDL method garvito.ru.MMSS.EndpointSettings.GetAllocatorParams.</summary>
    [FromIdlNameAttribute("GetAllocatorParams")]
    garvito.ru.MMSS.AllocatorParams GetAllocatorParams();
    /// <summary>
    /// The .NET widths fix the IDL types: Int64 as long long, Int16 as short, Int32 as long.
    /// Changing any of them changes the operation's wire signature.
    /// </summary>
    [FromIdlNameAttribute("SetAllocatorParams")]
    void SetAllocatorParams(
        System.Int64 allocId, 
        garvito.ru.MMSS.ESharedMemory type, 
        System.Int16 bufCount, 
        System.Int32 bufSize, 
        System.Int16 alignment);
    /// <summary>
    /// Both outputs are IDL out parameters filled in by the remote call alongside the Boolean
    /// result. The address string is marshalled as a narrow string.
    /// </summary>
    [FromIdlNameAttribute("GetMulticastConnectionPoint")]
    System.Boolean GetMulticastConnectionPoint(
        [StringValueAttribute, WideCharAttribute(false)] out System.String sMulticastAddress, 
        out System.Int16 nPort);
}
}
