/*
 * Defines the CORBA data types of the MonitorR module for IIOP.NET marshalling. There are six user
 * exceptions that declare no fields of their own, value structs for endpoints, connection
 * requests, port settings and media statistics, and, in PortParams, per-port parameter structs
 * plus the Params union. Every type carries a repository ID that names it on the wire, and every
 * struct field has an explicit order number that fixes its marshalled position. Params keeps one
 * active branch chosen by its EType discriminator: a setter stores a value and selects that
 * branch, and the matching getter checks the selection before returning.
 */
using System;
using System.Runtime.InteropServices;
using Ch.Elca.Iiop.Idl;
using omg.org.CORBA;

namespace garvito.ru.MMSS.MonitorR {
  #region consts
  #endregion

  #region type(s)
  #region XOutOfRange
  /// <summary>
  /// User exception with no fields of its own. The repository ID is what identifies it on the wire,
  /// so it has to match the ID the remote side uses, while C# callers catch it by this type.
  /// </summary>
  [Serializable()]
  [ExplicitSerializationOrdered()]
  [RepositoryIDAttribute("IDL:garvito.ru/MMSS/MonitorR/XOutOfRange:1.0")]
  public class XOutOfRange : Ch.Elca.Iiop.AbstractUserException, Ch.Elca.Iiop.Idl.IIdlEntity {

    /// <summary>
    /// Adds nothing beyond the base-class data because the exception declares no fields. A field
    /// added later would have to be written here and read back in the protected constructor.
    /// </summary>
    public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
      base.GetObjectData(info, context);
    }

    /// <summary>
    /// Deserialization constructor used by the runtime serializer. It restores only what the base
    /// class stored.
    /// </summary>
    protected XOutOfRange(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : 
            base(info, context) {
    }

    /// <summary>
    /// Parameterless constructor for raising the exception, since there is no message or data to
    /// supply.
    /// </summary>
    public XOutOfRange() {
    }
  }
  #endregion

  #region XConnectFailed
  /// <summary>
  /// Field-less user exception. Like the others here, it serializes only base-class state and is
  /// matched on the wire by its repository ID.
  /// </summary>
  [Serializable()]
  [ExplicitSerializationOrdered()]
  [RepositoryIDAttribute("IDL:garvito.ru/MMSS/MonitorR/XConnectFailed:1.0")]
  public class XConnectFailed : Ch.Elca.Iiop.AbstractUserException, Ch.Elca.Iiop.Idl.IIdlEntity {

    public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
      base.GetObjectData(info, context);
    }

    protected XConnectFailed(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : 
            base(info, context) {
    }

    public XConnectFailed() {
    }
  }
  #endregion

  #region XUnsupportedParamsType
  /// <summary>
  /// Field-less user exception identified by its repository ID. Its serialization members only pass
  /// through to the base class.
  /// </summary>
  [Serializable()]
  [ExplicitSerializationOrdered()]
  [RepositoryIDAttribute("IDL:garvito.ru/MMSS/MonitorR/XUnsupportedParamsType:1.0")]
  public class XUnsupportedParamsType : Ch.Elca.Iiop.AbstractUserException, Ch.Elca.Iiop.Idl.IIdlEntity {

    public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
      base.GetObjectData(info, context);
    }

    protected XUnsupportedParamsType(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : 
            base(info, context) {
    }

    public XUnsupportedParamsType() {
    }
  }
  #endregion

  #region XInvalidParams
  /// <summary>
  /// Field-less user exception. It carries no detail about which parameter was wrong, so a catcher
  /// only learns the exception type.
  /// </summary>
  [Serializable()]
  [ExplicitSerializationOrdered()]
  [RepositoryIDAttribute("IDL:garvito.ru/MMSS/MonitorR/XInvalidParams:1.0")]
  public class XInvalidParams : Ch.Elca.Iiop.AbstractUserException, Ch.Elca.Iiop.Idl.IIdlEntity {

    public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
      base.GetObjectData(info, context);
    }

    protected XInvalidParams(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : 
            base(info, context) {
    }

    public XInvalidParams() {
    }
  }
  #endregion

  #region XInvalidTimestamp
  /// <summary>
  /// Field-less user exception. The offending timestamp value is not included in it.
  /// </summary>
  [Serializable()]
  [ExplicitSerializationOrdered()]
  [RepositoryIDAttribute("IDL:garvito.ru/MMSS/MonitorR/XInvalidTimestamp:1.0")]
  public class XInvalidTimestamp : Ch.Elca.Iiop.AbstractUserException, Ch.Elca.Iiop.Idl.IIdlEntity {

    public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
      base.GetObjectData(info, context);
    }

    protected XInvalidTimestamp(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : 
            base(info, context) {
    }

    public XInvalidTimestamp() {
    }
  }
  #endregion

  #region XStorageEndpointNotExist
  /// <summary>
  /// Field-less user exception. It does not say which endpoint was missing.
  /// </summary>
  [Serializable()]
  [ExplicitSerializationOrdered()]
  [RepositoryIDAttribute("IDL:garvito.ru/MMSS/MonitorR/XStorageEndpointNotExist:1.0")]
  public class XStorageEndpointNotExist : Ch.Elca.Iiop.AbstractUserException, Ch.Elca.Iiop.Idl.IIdlEntity {

    public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
      base.GetObjectData(info, context);
    }

    protected XStorageEndpointNotExist(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : 
            base(info, context) {
    }

    public XStorageEndpointNotExist() {
    }
  }
  #endregion

  #region EndpointRef
  /// <summary>
  /// Pairs an access point string with an instance identifier. It is nested in both ConnectByObjref
  /// and ConnectByStorageEP, so changing its fields changes the wire layout of both.
  /// </summary>
  [Serializable()]
  [StructLayout(LayoutKind.Auto)]
  [IdlStruct()]
  [ExplicitSerializationOrdered()]
  [RepositoryIDAttribute("IDL:garvito.ru/MMSS/MonitorR/EndpointRef:1.0")]
  public struct EndpointRef : Ch.Elca.Iiop.Idl.IIdlEntity {
    /// <summary>
    /// Order number 0 places this field first in the marshalled struct. StringValue with WideChar
    /// false maps it to a narrow IDL string rather than a wide one.
    /// </summary>
    [ExplicitSerializationOrderNr(0)]
    [StringValue()]
    [WideCharAttribute(false)]
    public string accessPoint;
    
    [ExplicitSerializationOrderNr(1)]
    [StringValue()]
    [WideCharAttribute(false)]
    public string instanceId;
    
    /// <summary>
    /// Both strings are stored as given, with no null or format check.
    /// </summary>
    public EndpointRef(string accessPoint, string instanceId) {
      this.accessPoint = accessPoint;
      this.instanceId = instanceId;
    }
  }
  #endregion

  #region ConnectByObjref
  /// <summary>
  /// Connection request that names a port by index, a source endpoint and an integer cookie. Its
  /// layout is identical to ConnectByStorageEP, so the two differ only in type and repository ID.
  /// </summary>
  [Serializable()]
  [StructLayout(LayoutKind.Auto)]
  [IdlStruct()]
  [ExplicitSerializationOrdered()]
  [RepositoryIDAttribute("IDL:garvito.ru/MMSS/MonitorR/ConnectByObjref:1.0")]
  public struct ConnectByObjref : Ch.Elca.Iiop.Idl.IIdlEntity {
    /// <summary>
    /// Fields are marshalled in the order of their ExplicitSerializationOrderNr values (portIndex,
    /// sourceEndpoint, cookie). Renumbering them breaks compatibility with peers that use the
    /// existing layout.
    /// </summary>
    [ExplicitSerializationOrderNr(0)]
    public int portIndex;
    
    /// <summary>
    /// The nested EndpointRef is marshalled inline as the second member, with its own two strings
    /// in their own order.
    /// </summary>
    [ExplicitSerializationOrderNr(1)]
    public EndpointRef sourceEndpoint;
    
    [ExplicitSerializationOrderNr(2)]
    public int cookie;
    
    /// <summary>
    /// Copies the three values unchanged. portIndex and cookie are not range-checked.
    /// </summary>
    public ConnectByObjref(int portIndex, EndpointRef sourceEndpoint, int cookie) {
      this.portIndex = portIndex;
      this.sourceEndpoint = sourceEndpoint;
      this.cookie = cookie;
    }
  }
  #endregion

  #region ConnectByStorageEP
  /// <summary>
  /// Same three fields in the same order as ConnectByObjref. Only the type and repository ID tell
  /// the two apart.
  /// </summary>
  [Serializable()]
  [StructLayout(LayoutKind.Auto)]
  [IdlStruct()]
  [ExplicitSerializationOrdered()]
  [RepositoryIDAttribute("IDL:garvito.ru/MMSS/MonitorR/ConnectByStorageEP:1.0")]
  public struct ConnectByStorageEP : Ch.Elca.Iiop.Idl.IIdlEntity {
    [ExplicitSerializationOrderNr(0)]
    public int portIndex;
    
    [ExplicitSerializationOrderNr(1)]
    public EndpointRef sourceEndpoint;
    
    [ExplicitSerializationOrderNr(2)]
    public int cookie;
    
    public ConnectByStorageEP(int portIndex, EndpointRef sourceEndpoint, int cookie) {
      this.portIndex = portIndex;
      this.sourceEndpoint = sourceEndpoint;
      this.cookie = cookie;
    }
  }
  #endregion

  #region ConnectByNsref
  /// <summary>
  /// Unlike the other two connection structs, the source endpoint here is a single narrow string
  /// instead of an EndpointRef, and there is no cookie.
  /// </summary>
  [Serializable()]
  [StructLayout(LayoutKind.Auto)]
  [IdlStruct()]
  [ExplicitSerializationOrdered()]
  [RepositoryIDAttribute("IDL:garvito.ru/MMSS/MonitorR/ConnectByNsref:1.0")]
  public struct ConnectByNsref : Ch.Elca.Iiop.Idl.IIdlEntity {
    [ExplicitSerializationOrderNr(0)]
    public int portIndex;
    
    [ExplicitSerializationOrderNr(1)]
    [StringValue()]
    [WideCharAttribute(false)]
    public string sourceEndpoint;
    
    /// <summary>
    /// Stores the index and string as given; an empty or null string is not rejected here.
    /// </summary>
    public ConnectByNsref(int portIndex, string sourceEndpoint) {
      this.portIndex = portIndex;
      this.sourceEndpoint = sourceEndpoint;
    }
  }
  #endregion

  #region PortEndpointSetting
  /// <summary>
  /// Per-port setting that pairs a port index and cookie with a start time held as text and a start
  /// position taken from the EStartPosition enumeration of the enclosing MMSS namespace.
  /// </summary>
  [Serializable()]
  [StructLayout(LayoutKind.Auto)]
  [IdlStruct()]
  [ExplicitSerializationOrdered()]
  [RepositoryIDAttribute("IDL:garvito.ru/MMSS/MonitorR/PortEndpointSetting:1.0")]
  public struct PortEndpointSetting : Ch.Elca.Iiop.Idl.IIdlEntity {
    [ExplicitSerializationOrderNr(0)]
    public int portIndex;
    
    [ExplicitSerializationOrderNr(1)]
    public int cookie;
    
    /// <summary>
    /// The time is kept as a string and is neither parsed nor validated in this struct, so its
    /// format is up to the code that fills and reads it.
    /// </summary>
    [ExplicitSerializationOrderNr(2)]
    [StringValue()]
    [WideCharAttribute(false)]
    public string startTime;
    
    [ExplicitSerializationOrderNr(3)]
    public garvito.ru.MMSS.EStartPosition startPos;
    
    /// <summary>
    /// Stores all four values unchanged.
    /// </summary>
    public PortEndpointSetting(int portIndex, int cookie, string startTime, garvito.ru.MMSS.EStartPosition startPos) {
      this.portIndex = portIndex;
      this.cookie = cookie;
      this.startTime = startTime;
      this.startPos = startPos;
    }
  }
  #endregion

  #region PortMediaStatistics
  /// <summary>
  /// Snapshot of media figures for a port: frame size, bitrate, three frame rates and two flags,
  /// marshalled in the order numbered 0 to 7.
  /// </summary>
  [Serializable()]
  [StructLayout(LayoutKind.Auto)]
  [IdlStruct()]
  [ExplicitSerializationOrdered()]
  [RepositoryIDAttribute("IDL:garvito.ru/MMSS/MonitorR/PortMediaStatistics:1.0")]
  public struct PortMediaStatistics : Ch.Elca.Iiop.Idl.IIdlEntity {
    [ExplicitSerializationOrderNr(0)]
    public int width;
    
    [ExplicitSerializationOrderNr(1)]
    public int height;
    
    /// <summary>
    /// bitrate is a 64-bit long, unlike the int width and height, so it travels as a long long on
    /// the wire.
    /// </summary>
    [ExplicitSerializationOrderNr(2)]
    public long bitrate;
    
    /// <summary>
    /// The three frame rates are single-precision floats. This struct does no comparison between
    /// receiveFPS and expectedReceiveFPS.
    /// </summary>
    [ExplicitSerializationOrderNr(3)]
    public float mediaFPS;
    
    [ExplicitSerializationOrderNr(4)]
    public float receiveFPS;
    
    [ExplicitSerializationOrderNr(5)]
    public float expectedReceiveFPS;
    
    [ExplicitSerializationOrderNr(6)]
    public bool lowBandwidth;
    
    [ExplicitSerializationOrderNr(7)]
    public bool lowConsumption;
    
    /// <summary>
    /// Copies all eight values with no validation, so zero or negative sizes and rates pass
    /// through.
    /// </summary>
    public PortMediaStatistics(int width, int height, long bitrate, float mediaFPS, float receiveFPS, float expectedReceiveFPS, bool lowBandwidth, bool lowConsumption) {
      this.width = width;
      this.height = height;
      this.bitrate = bitrate;
      this.mediaFPS = mediaFPS;
      this.receiveFPS = receiveFPS;
      this.expectedReceiveFPS = expectedReceiveFPS;
      this.lowBandwidth = lowBandwidth;
      this.lowConsumption = lowConsumption;
    }
  }
  #endregion
  #endregion

  #region module MonitorR.PortParams
  namespace PortParams {
    #region VideoDirectRendering
    /// <summary>
    /// Rectangle given as x, y, w, h, all 16-bit shorts. Each value is therefore limited to
    /// -32768..32767 by its type, and nothing here rejects a negative width or height.
    /// </summary>
    [Serializable()]
    [StructLayout(LayoutKind.Auto)]
    [IdlStruct()]
    [ExplicitSerializationOrdered()]
    [RepositoryIDAttribute("IDL:garvito.ru/MMSS/MonitorR/PortParams/VideoDirectRendering:1.0")]
    public struct VideoDirectRendering : Ch.Elca.Iiop.Idl.IIdlEntity {
      [ExplicitSerializationOrderNr(0)]
      public short x;
      
      [ExplicitSerializationOrderNr(1)]
      public short y;
      
      [ExplicitSerializationOrderNr(2)]
      public short w;
      
      [ExplicitSerializationOrderNr(3)]
      public short h;
      
      /// <summary>
      /// Stores the four shorts unchanged.
      /// </summary>
      public VideoDirectRendering(short x, short y, short w, short h) {
        this.x = x;
        this.y = y;
        this.w = w;
        this.h = h;
      }
    }
    #endregion

    #region VideoRenderToTexture
    /// <summary>
    /// Texture-rendering parameters: target size, an integer texture value, a scaling flag and an
    /// EStream value from this namespace. It is also nested as the vrt field of
    /// CompositeVideoRenderToTexture.
    /// </summary>
    [Serializable()]
    [StructLayout(LayoutKind.Auto)]
    [IdlStruct()]
    [ExplicitSerializationOrdered()]
    [RepositoryIDAttribute("IDL:garvito.ru/MMSS/MonitorR/PortParams/VideoRenderToTexture:1.0")]
    public struct VideoRenderToTexture : Ch.Elca.Iiop.Idl.IIdlEntity {
      [ExplicitSerializationOrderNr(0)]
      public int width;
      
      [ExplicitSerializationOrderNr(1)]
      public int height;
      
      /// <summary>
      /// The texture is a plain int. The struct attaches no meaning to it beyond marshalling it as
      /// the third field.
      /// </summary>
      [ExplicitSerializationOrderNr(2)]
      public int texture;
      
      [ExplicitSerializationOrderNr(3)]
      public bool allowScaling;
      
      [ExplicitSerializationOrderNr(4)]
      public garvito.ru.MMSS.MonitorR.PortParams.EStream stream;
      
      /// <summary>
      /// Stores the five values as given.
      /// </summary>
      public VideoRenderToTexture(int width, int height, int texture, bool allowScaling, garvito.ru.MMSS.MonitorR.PortParams.EStream stream) {
        this.width = width;
        this.height = height;
        this.texture = texture;
        this.allowScaling = allowScaling;
        this.stream = stream;
      }
    }
    #endregion

    #region CompositeVideoRenderToTexture
    /// <summary>
    /// Adds a source IOR string and an access point string in front of the texture parameters. The
    /// nested vrt struct is marshalled whole after the two strings, as field number 2.
    /// </summary>
    [Serializable()]
    [StructLayout(LayoutKind.Auto)]
    [IdlStruct()]
    [ExplicitSerializationOrdered()]
    [RepositoryIDAttribute("IDL:garvito.ru/MMSS/MonitorR/PortParams/CompositeVideoRenderToTexture:1.0")]
    public struct CompositeVideoRenderToTexture : Ch.Elca.Iiop.Idl.IIdlEntity {
      #region fields
      /// <summary>
      /// Kept as a string rather than an object reference type, so it travels as text and any
      /// resolution is left to the code that reads it.
      /// </summary>
      [ExplicitSerializationOrderNr(0)]
      [StringValue()]
      [WideCharAttribute(false)]
      public string videoStorageSourceIOR;
      
      [ExplicitSerializationOrderNr(1)]
      [StringValue()]
      [WideCharAttribute(false)]
      public string videoStorageSourceAccessPoint;
      
      [ExplicitSerializationOrderNr(2)]
      public garvito.ru.MMSS.MonitorR.PortParams.VideoRenderToTexture vrt;
      
      #endregion
      #region Constructors
      /// <summary>
      /// Copies both strings and the nested struct. The struct is copied by value, so later changes
      /// to the caller's vrt are not seen here.
      /// </summary>
      public CompositeVideoRenderToTexture(string videoStorageSourceIOR, string videoStorageSourceAccessPoint, garvito.ru.MMSS.MonitorR.PortParams.VideoRenderToTexture vrt) {
        this.videoStorageSourceIOR = videoStorageSourceIOR;
        this.videoStorageSourceAccessPoint = videoStorageSourceAccessPoint;
        this.vrt = vrt;
      }
      #endregion
    } // CompositeVideoRenderToTexture
    #endregion

    #region Audio
    /// <summary>
    /// Volume and balance as 16-bit shorts. No range or sign convention is enforced here.
    /// </summary>
    [Serializable()]
    [StructLayout(LayoutKind.Auto)]
    [IdlStruct()]
    [ExplicitSerializationOrdered()]
    [RepositoryIDAttribute("IDL:garvito.ru/MMSS/MonitorR/PortParams/Audio:1.0")]
    public struct Audio : Ch.Elca.Iiop.Idl.IIdlEntity {
      [ExplicitSerializationOrderNr(0)]
      public short volume;
      
      [ExplicitSerializationOrderNr(1)]
      public short balance;
      
      public Audio(short volume, short balance) {
        this.volume = volume;
        this.balance = balance;
      }
    }
    #endregion

    #region AppData
    /// <summary>
    /// Two ints, a magic value and a main port index. The struct neither sets nor checks the magic
    /// value.
    /// </summary>
    [Serializable()]
    [StructLayout(LayoutKind.Auto)]
    [IdlStruct()]
    [ExplicitSerializationOrdered()]
    [RepositoryIDAttribute("IDL:garvito.ru/MMSS/MonitorR/PortParams/AppData:1.0")]
    public struct AppData : Ch.Elca.Iiop.Idl.IIdlEntity {
      [ExplicitSerializationOrderNr(0)]
      public int magic;
      
      [ExplicitSerializationOrderNr(1)]
      public int mainPortIndex;
      
      public AppData(int magic, int mainPortIndex) {
        this.magic = magic;
        this.mainPortIndex = mainPortIndex;
      }
    }
    #endregion

    #region TextData
    /// <summary>
    /// Carries only a length; the text itself is not part of this struct.
    /// </summary>
    [Serializable()]
    [StructLayout(LayoutKind.Auto)]
    [IdlStruct()]
    [ExplicitSerializationOrdered()]
    [RepositoryIDAttribute("IDL:garvito.ru/MMSS/MonitorR/PortParams/TextData:1.0")]
    public struct TextData : Ch.Elca.Iiop.Idl.IIdlEntity {
      [ExplicitSerializationOrderNr(0)]
      public int length;
      
      public TextData(int length) {
        this.length = length;
      }
    }
    #endregion

    #region Params
    /// <summary>
    /// Discriminated union over the six parameter structs above plus a bool Empty branch. A
    /// default(Params) has m_initalized false, so every getter throws until a setter or SetDefault
    /// runs. Each setter overwrites one branch field and the discriminator. Older branch fields
    /// keep their values but become unreachable, because getters check the discriminator and
    /// serialization writes only the active branch.
    /// </summary>
    [Serializable()]
    [StructLayout(LayoutKind.Auto)]
    [IdlUnion()]
    [RepositoryIDAttribute("IDL:garvito.ru/MMSS/MonitorR/PortParams/Params:1.0")]
    public struct Params : Ch.Elca.Iiop.Idl.IIdlEntity, System.Runtime.Serialization.ISerializable {
      #region fields
      /// <summary>
      /// Set to true by every setter and by SetDefault, and otherwise changed only by
      /// deserialization. It gates all getters and tells GetObjectData whether anything beyond this
      /// flag is written.
      /// </summary>
      private bool m_initalized;
      
      /// <summary>
      /// Selects the active branch and is meaningful only while m_initalized is true.
      /// </summary>
      private garvito.ru.MMSS.MonitorR.PortParams.EType m_discriminator;
      
      /// <summary>
      /// Branch storage follows, one field per covered EType value. The field names are repeated as
      /// strings in GetFieldForDiscriminator, GetObjectData and the deserialization constructor, so
      /// a rename must be made in all three places.
      /// </summary>
      private bool m_Empty;
      
      private garvito.ru.MMSS.MonitorR.PortParams.VideoDirectRendering m_Direct;
      
      private garvito.ru.MMSS.MonitorR.PortParams.VideoRenderToTexture m_Texture;
      
      private garvito.ru.MMSS.MonitorR.PortParams.Audio m_Audio;
      
      private garvito.ru.MMSS.MonitorR.PortParams.AppData m_AppData;
      
      private garvito.ru.MMSS.MonitorR.PortParams.CompositeVideoRenderToTexture m_Composite;
      
      private garvito.ru.MMSS.MonitorR.PortParams.TextData m_TextData;
      
      /// <summary>
      /// Lets callers check whether a branch has been chosen before calling a getter, which would
      /// otherwise throw BAD_OPERATION.
      /// </summary>
      public bool IsInitalized {
        get {
          return m_initalized;
        }
      }
      #endregion
      #region discriminator and setter and getter
      /// <summary>
      /// Cached Type of this union, used by GetFieldForDiscriminator to find branch fields by name.
      /// </summary>
      public static System.Type s_type = typeof(garvito.ru.MMSS.MonitorR.PortParams.Params);

      /// <summary>
      /// Returns the stored discriminator without checking m_initalized. On an unset union it
      /// yields default(EType), so check IsInitalized first to tell an unset union apart.
      /// </summary>
      public garvito.ru.MMSS.MonitorR.PortParams.EType Discriminator {
        get {
          return m_discriminator;
        }
      }
      
      /// <summary>
      /// Lists the seven discriminator values that have a branch. The same seven appear in
      /// SetDefault's exclusion test and in the switches below, so adding a branch means extending
      /// all of them.
      /// </summary>
      private static object[] GetCoveredDiscrValues() {
        object[] coveredBranches = new object[7];
        coveredBranches[0] = EType.PORT_EMPTY;
        coveredBranches[1] = EType.PORT_VIDEO_DIRECT_RENDERING;
        coveredBranches[2] = EType.PORT_VIDEO_RENDER_TO_TEXTURE;
        coveredBranches[3] = EType.PORT_AUDIO;
        coveredBranches[4] = EType.PORT_APPDATA;
        coveredBranches[5] = EType.PORT_COMPOSITE;
        coveredBranches[6] = EType.PORT_TEXT;
        return coveredBranches;
      }
      
      #region getter/setter PortEmpty
      /// <summary>
      /// Like every getter here, it throws BAD_OPERATION with minor code 34 and status
      /// Completed_MayBe in two cases: the union was never set, or another branch is active. For
      /// example, after SetTexture(v), m_discriminator is PORT_VIDEO_RENDER_TO_TEXTURE rather than
      /// PORT_EMPTY, so this throws.
      /// </summary>
      public bool GetEmpty() {
        // The comparison against true is the initialization check that comes before the branch
        // check.
        bool outDiscValue = true;
        if (m_initalized != outDiscValue) {
          throw new BAD_OPERATION(34, omg.org.CORBA.CompletionStatus.Completed_MayBe);
        }
        if (m_discriminator != EType.PORT_EMPTY) {
          throw new BAD_OPERATION(34, omg.org.CORBA.CompletionStatus.Completed_MayBe);
        }
        return m_Empty;
      }
      
      /// <summary>
      /// Selects PORT_EMPTY and stores the bool as its payload, so SetEmpty(false) still leaves the
      /// union initialized with this branch active.
      /// </summary>
      public void SetEmpty(bool val) {
        m_initalized = true;
        m_Empty = val;
        m_discriminator = EType.PORT_EMPTY;
      }
      #endregion
      #region getter/setter PortVideoDirectRendering
      /// <summary>
      /// Returns a copy because VideoDirectRendering is a value type. Changing the result does not
      /// change the union; call SetDirect to update it.
      /// </summary>
      public garvito.ru.MMSS.MonitorR.PortParams.VideoDirectRendering GetDirect() {
        bool outDiscValue = true;
        if (m_initalized != outDiscValue) {
          throw new BAD_OPERATION(34, omg.org.CORBA.CompletionStatus.Completed_MayBe);
        }
        if (m_discriminator != EType.PORT_VIDEO_DIRECT_RENDERING) {
          throw new BAD_OPERATION(34, omg.org.CORBA.CompletionStatus.Completed_MayBe);
        }
        return m_Direct;
      }
      
      /// <summary>
      /// The previously active field keeps its value, but it can no longer be read through its
      /// getter.
      /// </summary>
      public void SetDirect(garvito.ru.MMSS.MonitorR.PortParams.VideoDirectRendering val) {
        m_initalized = true;
        m_Direct = val;
        m_discriminator = EType.PORT_VIDEO_DIRECT_RENDERING;
      }
      #endregion
      #region getter/setter PortVideoRenderToTexture
      /// <summary>
      /// Same two checks as the other getters; the texture struct is returned by value.
      /// </summary>
      public garvito.ru.MMSS.MonitorR.PortParams.VideoRenderToTexture GetTexture() {
        bool outDiscValue = true;
        if (m_initalized != outDiscValue) {
          throw new BAD_OPERATION(34, omg.org.CORBA.CompletionStatus.Completed_MayBe);
        }
        if (m_discriminator != EType.PORT_VIDEO_RENDER_TO_TEXTURE) {
          throw new BAD_OPERATION(34, omg.org.CORBA.CompletionStatus.Completed_MayBe);
        }
        return m_Texture;
      }
      
      /// <summary>
      /// Stores a copy, so later changes to the caller's variable do not reach the union.
      /// </summary>
      public void SetTexture(garvito.ru.MMSS.MonitorR.PortParams.VideoRenderToTexture val) {
        m_initalized = true;
        m_Texture = val;
        m_discriminator = EType.PORT_VIDEO_RENDER_TO_TEXTURE;
      }
      #endregion
      #region getter/setter PortAudio
      /// <summary>
      /// Throws unless the union is set and PORT_AUDIO is the active branch.
      /// </summary>
      public garvito.ru.MMSS.MonitorR.PortParams.Audio GetAudio() {
        bool outDiscValue = true;
        if (m_initalized != outDiscValue) {
          throw new BAD_OPERATION(34, omg.org.CORBA.CompletionStatus.Completed_MayBe);
        }
        if (m_discriminator != EType.PORT_AUDIO) {
          throw new BAD_OPERATION(34, omg.org.CORBA.CompletionStatus.Completed_MayBe);
        }
        return m_Audio;
      }
      
      /// <summary>
      /// Makes PORT_AUDIO the active branch, replacing whichever branch was selected before.
      /// </summary>
      public void SetAudio(garvito.ru.MMSS.MonitorR.PortParams.Audio val) {
        m_initalized = true;
        m_Audio = val;
        m_discriminator = EType.PORT_AUDIO;
      }
      #endregion
      #region getter/setter PortAppData
      /// <summary>
      /// Throws unless PORT_APPDATA is the active branch of an initialized union.
      /// </summary>
      public garvito.ru.MMSS.MonitorR.PortParams.AppData GetAppData() {
        bool outDiscValue = true;
        if (m_initalized != outDiscValue) {
          throw new BAD_OPERATION(34, omg.org.CORBA.CompletionStatus.Completed_MayBe);
        }
        if (m_discriminator != EType.PORT_APPDATA) {
          throw new BAD_OPERATION(34, omg.org.CORBA.CompletionStatus.Completed_MayBe);
        }
        return m_AppData;
      }
      
      /// <summary>
      /// Selects PORT_APPDATA. The magic value inside is stored without inspection.
      /// </summary>
      public void SetAppData(garvito.ru.MMSS.MonitorR.PortParams.AppData val) {
        m_initalized = true;
        m_AppData = val;
        m_discriminator = EType.PORT_APPDATA;
      }
      #endregion
      #region getter/setter PortCompositeVideoRenderToTexture
      /// <summary>
      /// Throws unless PORT_COMPOSITE is active. The returned struct includes a copy of its nested
      /// vrt.
      /// </summary>
      public garvito.ru.MMSS.MonitorR.PortParams.CompositeVideoRenderToTexture GetComposite() {
        bool outDiscValue = true;
        if (m_initalized != outDiscValue) {
          throw new BAD_OPERATION(34, omg.org.CORBA.CompletionStatus.Completed_MayBe);
        }
        if (m_discriminator != EType.PORT_COMPOSITE) {
          throw new BAD_OPERATION(34, omg.org.CORBA.CompletionStatus.Completed_MayBe);
        }
        return m_Composite;
      }
      
      /// <summary>
      /// Selects PORT_COMPOSITE. The two strings and nested struct are stored exactly as passed.
      /// </summary>
      public void SetComposite(garvito.ru.MMSS.MonitorR.PortParams.CompositeVideoRenderToTexture val) {
        m_initalized = true;
        m_Composite = val;
        m_discriminator = EType.PORT_COMPOSITE;
      }
      #endregion
      #region getter/setter PortTextData
      /// <summary>
      /// Throws unless PORT_TEXT is the active branch of an initialized union.
      /// </summary>
      public garvito.ru.MMSS.MonitorR.PortParams.TextData GetTextData() {
        bool outDiscValue = true;
        if (m_initalized != outDiscValue) {
          throw new BAD_OPERATION(34, omg.org.CORBA.CompletionStatus.Completed_MayBe);
        }
        if (m_discriminator != EType.PORT_TEXT) {
          throw new BAD_OPERATION(34, omg.org.CORBA.CompletionStatus.Completed_MayBe);
        }
        return m_TextData;
      }
      
      /// <summary>
      /// Selects PORT_TEXT, whose payload is only the length.
      /// </summary>
      public void SetTextData(garvito.ru.MMSS.MonitorR.PortParams.TextData val) {
        m_initalized = true;
        m_TextData = val;
        m_discriminator = EType.PORT_TEXT;
      }
      #endregion
      
      /// <summary>
      /// Selects a discriminator value outside the seven covered branches, which carries no
      /// payload. Any covered value is rejected with BAD_PARAM minor 34, because a covered branch
      /// needs its payload set through its own setter. For example, SetDefault(EType.PORT_AUDIO)
      /// reaches the throw.
      /// </summary>
      public void SetDefault(garvito.ru.MMSS.MonitorR.PortParams.EType discrVal) {
        m_initalized = true;
        m_discriminator = discrVal;
        // True only when the value matches none of the covered branches; this is the only path
        // that returns without throwing.
        if (m_discriminator != EType.PORT_EMPTY && m_discriminator != EType.PORT_VIDEO_DIRECT_RENDERING && m_discriminator != EType.PORT_VIDEO_RENDER_TO_TEXTURE && m_discriminator != EType.PORT_AUDIO && m_discriminator != EType.PORT_APPDATA && m_discriminator != EType.PORT_COMPOSITE && m_discriminator != EType.PORT_TEXT) {
          return;
        }
        throw new BAD_PARAM(34, omg.org.CORBA.CompletionStatus.Completed_MayBe);
      }
      #endregion
      /// <summary>
      /// Maps a discriminator to the FieldInfo of its branch storage by private field name. An
      /// uncovered value falls out of the switch and returns null, matching a union with no default
      /// branch.
      /// </summary>
      private static System.Reflection.FieldInfo GetFieldForDiscriminator(garvito.ru.MMSS.MonitorR.PortParams.EType discrVal) {
        switch (discrVal) {
          case EType.PORT_EMPTY:
            return s_type.GetField("m_Empty", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
          case EType.PORT_VIDEO_DIRECT_RENDERING:
            return s_type.GetField("m_Direct", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
          case EType.PORT_VIDEO_RENDER_TO_TEXTURE:
            return s_type.GetField("m_Texture", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
          case EType.PORT_AUDIO:
            return s_type.GetField("m_Audio", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
          case EType.PORT_APPDATA:
            return s_type.GetField("m_AppData", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
          case EType.PORT_COMPOSITE:
            return s_type.GetField("m_Composite", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
          case EType.PORT_TEXT:
            return s_type.GetField("m_TextData", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
        } // switch
        return null;
      }
      
      /// <summary>
      /// Returns null because the union declares no default branch; discriminator values outside
      /// the covered seven carry no data.
      /// </summary>
      private static System.Reflection.FieldInfo GetDefaultField() {
        return null;
      }
      
      /// <summary>
      /// Writes m_initalized first. Only when it is true does it add the discriminator and then the
      /// single value of the active branch. An unset union serializes as the flag alone, and a
      /// discriminator set through SetDefault matches no case, so only the flag and discriminator
      /// are written.
      /// </summary>
      public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
        info.AddValue("m_initalized", m_initalized, typeof(bool));
        if (m_initalized) {
          info.AddValue("m_discriminator", m_discriminator, typeof(garvito.ru.MMSS.MonitorR.PortParams.EType));
          switch (m_discriminator) {
            case EType.PORT_EMPTY:
              info.AddValue("m_Empty", m_Empty, typeof(bool));
              break;
            case EType.PORT_VIDEO_DIRECT_RENDERING:
              info.AddValue("m_Direct", m_Direct, typeof(garvito.ru.MMSS.MonitorR.PortParams.VideoDirectRendering));
              break;
            case EType.PORT_VIDEO_RENDER_TO_TEXTURE:
              info.AddValue("m_Texture", m_Texture, typeof(garvito.ru.MMSS.MonitorR.PortParams.VideoRenderToTexture));
              break;
            case EType.PORT_AUDIO:
              info.AddValue("m_Audio", m_Audio, typeof(garvito.ru.MMSS.MonitorR.PortParams.Audio));
              break;
            case EType.PORT_APPDATA:
              info.AddValue("m_AppData", m_AppData, typeof(garvito.ru.MMSS.MonitorR.PortParams.AppData));
              break;
            case EType.PORT_COMPOSITE:
              info.AddValue("m_Composite", m_Composite, typeof(garvito.ru.MMSS.MonitorR.PortParams.CompositeVideoRenderToTexture));
              break;
            case EType.PORT_TEXT:
              info.AddValue("m_TextData", m_TextData, typeof(garvito.ru.MMSS.MonitorR.PortParams.TextData));
              break;
          }
        }
      }
      
      /// <summary>
      /// Reads the same keys in the same order as GetObjectData; branch fields that are not read
      /// stay at their defaults. A stored discriminator outside the covered cases restores only the
      /// discriminator, so any getter called afterwards throws BAD_OPERATION.
      /// </summary>
      private Params(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
        // Read unconditionally because GetObjectData always writes it. The remaining keys exist
        // only when it is true.
        m_initalized = (System.Boolean)info.GetValue("m_initalized", typeof(System.Boolean));
        if (m_initalized) {
          m_discriminator = (garvito.ru.MMSS.MonitorR.PortParams.EType)info.GetValue("m_discriminator", typeof(garvito.ru.MMSS.MonitorR.PortParams.EType));
          switch (m_discriminator) {
            case EType.PORT_EMPTY:
              m_Empty = (System.Boolean)info.GetValue("m_Empty", typeof(System.Boolean));
              break;
            case EType.PORT_VIDEO_DIRECT_RENDERING:
              m_Direct = (garvito.ru.MMSS.MonitorR.PortParams.VideoDirectRendering)info.GetValue("m_Direct", typeof(garvito.ru.MMSS.MonitorR.PortParams.VideoDirectRendering));
              break;
            case EType.PORT_VIDEO_RENDER_TO_TEXTURE:
              m_Texture = (garvito.ru.MMSS.MonitorR.PortParams.VideoRenderToTexture)info.GetValue("m_Texture", typeof(garvito.ru.MMSS.MonitorR.PortParams.VideoRenderToTexture));
              break;
            case EType.PORT_AUDIO:
              m_Audio = (garvito.ru.MMSS.MonitorR.PortParams.Audio)info.GetValue("m_Audio", typeof(garvito.ru.MMSS.MonitorR.PortParams.Audio));
              break;
            case EType.PORT_APPDATA:
              m_AppData = (garvito.ru.MMSS.MonitorR.PortParams.AppData)info.GetValue("m_AppData", typeof(garvito.ru.MMSS.MonitorR.PortParams.AppData));
              break;
            case EType.PORT_COMPOSITE:
              m_Composite = (garvito.ru.MMSS.MonitorR.PortParams.CompositeVideoRenderToTexture)info.GetValue("m_Composite", typeof(garvito.ru.MMSS.MonitorR.PortParams.CompositeVideoRenderToTexture));
              break;
            case EType.PORT_TEXT:
              m_TextData = (garvito.ru.MMSS.MonitorR.PortParams.TextData)info.GetValue("m_TextData", typeof(garvito.ru.MMSS.MonitorR.PortParams.TextData));
              break;
          }
        }
      }
    }  // Params
    #endregion
  }
  #endregion
}
