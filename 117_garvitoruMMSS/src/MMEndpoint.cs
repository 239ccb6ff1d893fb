/*
 * Declares the contracts of a CORBA endpoint in the garvito.ru.MMSS IDL module: a remote Endpoint
 * interface, the structs it passes, a transport enum, two constants and two user exceptions.
 * RequestConnection takes a process id, a host id, preferred transports and QoS requests, and
 * returns a ConnectionInfo union and a cookie string. RequestQoS takes a cookie and further QoS
 * requests, and GetStatistics returns an EndpointStatistics snapshot. ConnectionInfo holds at most
 * one transport-specific struct at a time. An ENetworkTransport discriminator picks that struct;
 * its setters write the discriminator and its getters check it. The attributes tie each type to an
 * IDL repository id and fix the field order used in marshaling.
 */
namespace garvito.ru.MMSS {

  using System;
  using Ch.Elca.Iiop.Idl;
  using System.Runtime.InteropServices;using InterfaceTypeAttribute = Ch.Elca.Iiop.Idl.InterfaceTypeAttribute;
  using System.Runtime.Serialization;

  #region Type AllocatorParams
  /// <summary>
  /// Allocator settings carried inside LocalConnectionInfo. The ExplicitSerializationOrderNr values
  /// 0 to 3 fix the marshaling order as allocatorId, bufferCount, bufferSize, alignment, whatever
  /// in-memory order StructLayout.Auto lets the runtime choose. Renumbering them changes the wire
  /// format, and both peers must agree on it.
  /// </summary>
  [RepositoryID("IDL:garvito.ru/MMSS/AllocatorParams:1.0")]
  [IdlStruct]
  [ExplicitSerializationOrdered]
  [Serializable()]
  [StructLayout(LayoutKind.Auto)]
  public struct AllocatorParams : IIdlEntity {
    #region Constructors
    public AllocatorParams(long allocatorId, short bufferCount, int bufferSize, short alignment) {
      this.allocatorId = allocatorId;
      this.bufferCount = bufferCount;
      this.bufferSize = bufferSize;
      this.alignment = alignment;
    }
    #endregion
    #region Fields
    [ExplicitSerializationOrderNr(0)]
    public long allocatorId;
    [ExplicitSerializationOrderNr(1)]
    public short bufferCount;
    [ExplicitSerializationOrderNr(2)]
    public int bufferSize;
    [ExplicitSerializationOrderNr(3)]
    public short alignment;
    #endregion
  }
  #endregion

  #region Type Endpoint
  /// <summary>
  /// ConcreteInterface maps this to a regular IDL interface, so a caller holds a remote reference
  /// and each method below is a remote invocation. FromIdlName keeps the IDL operation names as
  /// given.
  /// </summary>
  [RepositoryID("IDL:garvito.ru/MMSS/Endpoint:1.0")]
  [InterfaceType(IdlTypeInterface.ConcreteInterface)]
  public interface Endpoint : IIdlEntity { 
    #region Methods
    /// <summary>
    /// Takes a process id, a host id as a narrow IDL string, a sequence of preferred transports, an
    /// all-addresses flag and QoS requests. It returns the ConnectionInfo union and a cookie string
    /// through out parameters. ThrowsIdlException lists NotSupported and InvalidState as the user
    /// exceptions this call may raise.
    /// </summary>
    [ThrowsIdlException(typeof(garvito.ru.MMSS.Endpoint_package.NotSupported))]
    [ThrowsIdlException(typeof(garvito.ru.MMSS.Endpoint_package.InvalidState))]
    [FromIdlName("RequestConnection")]
    void RequestConnection(Int32 processId,
                           [WideChar(false)][StringValue]String hostId,
                           [IdlSequence(0)]ENetworkTransport[] sinkPrefs,
                           Boolean useAllAdresses,
                           [IdlSequence(0)]garvito.ru.MMSS.UQoSRequest[] qos,
                           out garvito.ru.MMSS.ConnectionInfo connInfo,
                           [WideChar(false)][StringValue]out String cookie);

    /// <summary>
    /// Takes a cookie string of the same narrow form that RequestConnection returns, plus more QoS
    /// requests. Unlike RequestConnection, it declares only InvalidState as a user exception.
    /// </summary>
    [ThrowsIdlException(typeof(garvito.ru.MMSS.Endpoint_package.InvalidState))]
    [FromIdlName("RequestQoS")]
    void RequestQoS([StringValue][WideChar(false)]String cookie,
                    [IdlSequence(0)]garvito.ru.MMSS.UQoSRequest[] qos);

    /// <summary>
    /// Declares no user exceptions and returns an EndpointStatistics struct by value.
    /// </summary>
    [FromIdlName("GetStatistics")]
    garvito.ru.MMSS.EndpointStatistics GetStatistics();

    #endregion
  }
  #endregion

  #region Type InprocConnectionInfo
  /// <summary>
  /// Payload for the EINPROC branch of ConnectionInfo. Its single 64-bit field is marshaled as an
  /// IDL long long.
  /// </summary>
  [RepositoryID("IDL:garvito.ru/MMSS/InprocConnectionInfo:1.0")]
  [IdlStruct]
  [ExplicitSerializationOrdered]
  [Serializable()]
  [StructLayout(LayoutKind.Auto)]
  public struct InprocConnectionInfo : IIdlEntity {
    #region Constructors
    public InprocConnectionInfo(long pullSourcePtr) {
      this.pullSourcePtr = pullSourcePtr;
    }
    #endregion
    #region Fields
    [ExplicitSerializationOrderNr(0)]
    public long pullSourcePtr;
    #endregion
  }
  #endregion

  #region Type LocalConnectionInfo
  /// <summary>
  /// Payload for the ELOCAL branch: a 16-bit port followed by a nested AllocatorParams, which is
  /// marshaled inline after the port.
  /// </summary>
  [RepositoryID("IDL:garvito.ru/MMSS/LocalConnectionInfo:1.0")]
  [IdlStruct]
  [ExplicitSerializationOrdered]
  [Serializable()]
  [StructLayout(LayoutKind.Auto)]
  public struct LocalConnectionInfo : IIdlEntity {
    #region Constructors
    public LocalConnectionInfo(short port, AllocatorParams allocator) {
      this.port = port;
      this.allocator = allocator;
    }
    #endregion
    #region Fields
    [ExplicitSerializationOrderNr(0)]
    public short port;
    [ExplicitSerializationOrderNr(1)]
    public AllocatorParams allocator;
    #endregion
  }
  #endregion

  #region Type TcpConnectionInfo
  /// <summary>
  /// Payload for the ETCP branch: a port and a sequence of address strings. The addresses field is
  /// an array reference, so a default-constructed value holds null there.
  /// </summary>
  [RepositoryID("IDL:garvito.ru/MMSS/TcpConnectionInfo:1.0")]
  [IdlStruct]
  [ExplicitSerializationOrdered]
  [Serializable()]
  [StructLayout(LayoutKind.Auto)]
  public struct TcpConnectionInfo : IIdlEntity {
    #region Constructors
    public TcpConnectionInfo(short port, String[] addresses) {
      this.port = port;
      this.addresses = addresses;
    }
    #endregion
    #region Fields
    [ExplicitSerializationOrderNr(0)]
    public short port;
    /// <summary>
    /// IdlSequence marks the array as an IDL sequence. WideChar(false) with StringValue makes each
    /// element a narrow IDL string rather than a wide one.
    /// </summary>
    [ExplicitSerializationOrderNr(1)]
    [IdlSequence(0)]
    [StringValue]
    [WideChar(false)]
    public string[] addresses;
    #endregion
  }
  #endregion

  #region Type UdpConnectionInfo
  /// <summary>
  /// Payload for the EUDP branch, with separate control and data ports and one address string. Both
  /// ports are signed 16-bit shorts.
  /// </summary>
  [RepositoryID("IDL:garvito.ru/MMSS/UdpConnectionInfo:1.0")]
  [IdlStruct]
  [ExplicitSerializationOrdered]
  [Serializable()]
  [StructLayout(LayoutKind.Auto)]
  public struct UdpConnectionInfo : IIdlEntity {
    #region Constructors
    public UdpConnectionInfo(short controlPort, short dataPort, String address) {
      this.controlPort = controlPort;
      this.dataPort = dataPort;
      this.address = address;
    }
    #endregion
    #region Fields
    [ExplicitSerializationOrderNr(0)]
    public short controlPort;
    [ExplicitSerializationOrderNr(1)]
    public short dataPort;
    [ExplicitSerializationOrderNr(2)]
    [StringValue]
    [WideChar(false)]
    public string address;
    #endregion
  }
  #endregion

  #region Type MulticastConnectionInfo
  /// <summary>
  /// Payload for the EMULTICAST branch: an interface string and a port for control, then the same
  /// pair for data. The order numbers interleave strings and shorts, so the wire order is
  /// controlIface, controlPort, dataIface, dataPort.
  /// </summary>
  [RepositoryID("IDL:garvito.ru/MMSS/MulticastConnectionInfo:1.0")]
  [IdlStruct]
  [ExplicitSerializationOrdered]
  [Serializable()]
  [StructLayout(LayoutKind.Auto)]
  public struct MulticastConnectionInfo : IIdlEntity {
    #region Constructors
    public MulticastConnectionInfo(String controlIface, short controlPort, String dataIface, short dataPort) {
      this.controlIface = controlIface;
      this.controlPort = controlPort;
      this.dataIface = dataIface;
      this.dataPort = dataPort;
    }
    #endregion
    #region Fields
    [ExplicitSerializationOrderNr(0)]
    [StringValue]
    [WideChar(false)]
    public string controlIface;
    [ExplicitSerializationOrderNr(1)]
    public short controlPort;
    [ExplicitSerializationOrderNr(2)]
    [StringValue]
    [WideChar(false)]
    public string dataIface;
    [ExplicitSerializationOrderNr(3)]
    public short dataPort;
    #endregion
  }
  #endregion

  #region Type RPCTunnelConnectionInfo
  /// <summary>
  /// Payload for the ERPC_TUNNEL branch. IDL structs need at least one member, and this struct's
  /// only member is the bool dummy.
  /// </summary>
  [RepositoryID("IDL:garvito.ru/MMSS/RPCTunnelConnectionInfo:1.0")]
  [IdlStruct]
  [ExplicitSerializationOrdered]
  [Serializable()]
  [StructLayout(LayoutKind.Auto)]
  public struct RPCTunnelConnectionInfo : IIdlEntity {
    #region Constructors
    public RPCTunnelConnectionInfo(Boolean dummy) {
      this.dummy = dummy;
    }
    #endregion
    #region Fields
    [ExplicitSerializationOrderNr(0)]
    public bool dummy;
    #endregion
  }
  #endregion

  #region Type ConnectionInfo
  /// <summary>
  /// IDL union keyed by ENetworkTransport. At most one of the six payload fields is meaningful at a
  /// time: the one matching m_discriminator. A default-constructed value has m_initalized false,
  /// and every getter then throws BAD_OPERATION.
  /// </summary>
  [RepositoryID("IDL:garvito.ru/MMSS/ConnectionInfo:1.0")]
  [IdlUnion]
  [Serializable()]
  [StructLayout(LayoutKind.Auto)]
  public struct ConnectionInfo : IIdlEntity, System.Runtime.Serialization.ISerializable {
    #region Fields
    /// <summary>
    /// Stays false until a setter or SetDefault runs, or until deserialization reads true. Getters
    /// and GetObjectData check it before relying on m_discriminator.
    /// </summary>
    private bool m_initalized;
    /// <summary>
    /// Selects the active branch. A setter replaces it but leaves any earlier payload field in
    /// place, so an older value can sit in another field; only the getter guard keeps it from being
    /// returned.
    /// </summary>
    private ENetworkTransport m_discriminator;
    /// <summary>
    /// These field names appear as strings in GetFieldForDiscriminator, in GetObjectData and in the
    /// serialization constructor. Renaming any field means changing those strings too.
    /// </summary>
    private InprocConnectionInfo m_inproc;
    private LocalConnectionInfo m_local_;
    private TcpConnectionInfo m_tcp;
    private UdpConnectionInfo m_udp;
    private MulticastConnectionInfo m_mcast;
    private RPCTunnelConnectionInfo m_rpcTunnel;
    #endregion
    #region Properties
    public bool IsInitalized {
      get {
        return m_initalized;
      }
    }
    #endregion
    #region Static Members
    /// <summary>
    /// Type object that GetFieldForDiscriminator uses for its reflection lookups.
    /// </summary>
    public static System.Type s_type = typeof(ConnectionInfo);
    public ENetworkTransport Discriminator {
      get {
        return m_discriminator;
      }
    }
    /// <summary>
    /// Returns the six discriminator values that have a branch, in enum order. EAUTO (5) is absent,
    /// making it the only named ENetworkTransport value without a member.
    /// </summary>
    static object[] GetCoveredDiscrValues() {
      object[] covered = new object[6];
      covered[0] = ENetworkTransport.EINPROC;
      covered[1] = ENetworkTransport.ELOCAL;
      covered[2] = ENetworkTransport.ETCP;
      covered[3] = ENetworkTransport.EUDP;
      covered[4] = ENetworkTransport.EMULTICAST;
      covered[5] = ENetworkTransport.ERPC_TUNNEL;
      return covered;
    }
    /// <summary>
    /// Each getter runs two checks in order: first that the union is initialized, then that the
    /// discriminator matches its own branch. Either failure throws BAD_OPERATION with
    /// CompletionStatus Completed_MayBe. For example, after Settcp, Getinproc throws because the
    /// discriminator is ETCP.
    /// </summary>
    public InprocConnectionInfo Getinproc() {
      if (m_initalized != true) {
        throw new omg.org.CORBA.BAD_OPERATION(34, omg.org.CORBA.CompletionStatus.Completed_MayBe);
      }
      if (m_discriminator != ENetworkTransport.EINPROC) {
        throw new omg.org.CORBA.BAD_OPERATION(34, omg.org.CORBA.CompletionStatus.Completed_MayBe);
      }
      return m_inproc;
    }
    /// <summary>
    /// Each setter marks the union initialized, stores the payload and switches the discriminator.
    /// So the last setter called decides which getter succeeds.
    /// </summary>
    public void Setinproc(InprocConnectionInfo val) {
      m_initalized = true;
      m_inproc = val;
      m_discriminator = ENetworkTransport.EINPROC;
    }
    public LocalConnectionInfo Getlocal_() {
      if (m_initalized != true) {
        throw new omg.org.CORBA.BAD_OPERATION(34, omg.org.CORBA.CompletionStatus.Completed_MayBe);
      }
      if (m_discriminator != ENetworkTransport.ELOCAL) {
        throw new omg.org.CORBA.BAD_OPERATION(34, omg.org.CORBA.CompletionStatus.Completed_MayBe);
      }
      return m_local_;
    }
    public void Setlocal_(LocalConnectionInfo val) {
      m_initalized = true;
      m_local_ = val;
      m_discriminator = ENetworkTransport.ELOCAL;
    }
    /// <summary>
    /// Same two-step guard as Getinproc, for the ETCP branch. The returned struct is a copy, but
    /// its addresses array is the same reference held here.
    /// </summary>
    public TcpConnectionInfo Gettcp() {
      if (m_initalized != true) {
        throw new omg.org.CORBA.BAD_OPERATION(34, omg.org.CORBA.CompletionStatus.Completed_MayBe);
      }
      if (m_discriminator != ENetworkTransport.ETCP) {
        throw new omg.org.CORBA.BAD_OPERATION(34, omg.org.CORBA.CompletionStatus.Completed_MayBe);
      }
      return m_tcp;
    }
    public void Settcp(TcpConnectionInfo val) {
      m_initalized = true;
      m_tcp = val;
      m_discriminator = ENetworkTransport.ETCP;
    }
    public UdpConnectionInfo Getudp() {
      if (m_initalized != true) {
        throw new omg.org.CORBA.BAD_OPERATION(34, omg.org.CORBA.CompletionStatus.Completed_MayBe);
      }
      if (m_discriminator != ENetworkTransport.EUDP) {
        throw new omg.org.CORBA.BAD_OPERATION(34, omg.org.CORBA.CompletionStatus.Completed_MayBe);
      }
      return m_udp;
    }
    public void Setudp(UdpConnectionInfo val) {
      m_initalized = true;
      m_udp = val;
      m_discriminator = ENetworkTransport.EUDP;
    }
    public MulticastConnectionInfo Getmcast() {
      if (m_initalized != true) {
        throw new omg.org.CORBA.BAD_OPERATION(34, omg.org.CORBA.CompletionStatus.Completed_MayBe);
      }
      if (m_discriminator != ENetworkTransport.EMULTICAST) {
        throw new omg.org.CORBA.BAD_OPERATION(34, omg.org.CORBA.CompletionStatus.Completed_MayBe);
      }
      return m_mcast;
    }
    public void Setmcast(MulticastConnectionInfo val) {
      m_initalized = true;
      m_mcast = val;
      m_discriminator = ENetworkTransport.EMULTICAST;
    }
    public RPCTunnelConnectionInfo GetrpcTunnel() {
      if (m_initalized != true) {
        throw new omg.org.CORBA.BAD_OPERATION(34, omg.org.CORBA.CompletionStatus.Completed_MayBe);
      }
      if (m_discriminator != ENetworkTransport.ERPC_TUNNEL) {
        throw new omg.org.CORBA.BAD_OPERATION(34, omg.org.CORBA.CompletionStatus.Completed_MayBe);
      }
      return m_rpcTunnel;
    }
    public void SetrpcTunnel(RPCTunnelConnectionInfo val) {
      m_initalized = true;
      m_rpcTunnel = val;
      m_discriminator = ENetworkTransport.ERPC_TUNNEL;
    }
    /// <summary>
    /// Selects a discriminator that has no branch, and throws BAD_PARAM if the value is one of the
    /// six covered ones. For example, SetDefault(ENetworkTransport.EAUTO) succeeds and leaves an
    /// initialized union with discriminator 5 and no payload, so every getter then throws.
    /// </summary>
    public void SetDefault(ENetworkTransport discrVal) {
      m_initalized = true;
      m_discriminator = discrVal;
      if ((m_discriminator == ENetworkTransport.EINPROC)
           || (m_discriminator == ENetworkTransport.ELOCAL)
           || (m_discriminator == ENetworkTransport.ETCP)
           || (m_discriminator == ENetworkTransport.EUDP)
           || (m_discriminator == ENetworkTransport.EMULTICAST)
           || (m_discriminator == ENetworkTransport.ERPC_TUNNEL)) {
        throw new omg.org.CORBA.BAD_PARAM(34, omg.org.CORBA.CompletionStatus.Completed_MayBe);
      }
    }
    /// <summary>
    /// Maps a discriminator to the private instance field that holds its branch, by reflection on
    /// s_type. Any other value, such as EAUTO, yields null.
    /// </summary>
    static System.Reflection.FieldInfo GetFieldForDiscriminator(ENetworkTransport discrVal) {
      if (discrVal == ENetworkTransport.EINPROC) {
        return s_type.GetField("m_inproc", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
      } else if (discrVal == ENetworkTransport.ELOCAL) {
        return s_type.GetField("m_local_", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
      } else if (discrVal == ENetworkTransport.ETCP) {
        return s_type.GetField("m_tcp", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
      } else if (discrVal == ENetworkTransport.EUDP) {
        return s_type.GetField("m_udp", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
      } else if (discrVal == ENetworkTransport.EMULTICAST) {
        return s_type.GetField("m_mcast", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
      } else if (discrVal == ENetworkTransport.ERPC_TUNNEL) {
        return s_type.GetField("m_rpcTunnel", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
      } else {
        return null;
      }
    }
    /// <summary>
    /// Returns null because the union has no default branch, so values outside the covered set have
    /// no field.
    /// </summary>
    static System.Reflection.FieldInfo GetDefaultField() {
      return null;
    }
    #endregion
    #region ISerializable Members

    /// <summary>
    /// Always writes m_initalized, and writes the discriminator and the active payload only when
    /// initialized. An uninitialized union serializes as a single bool. A discriminator with no
    /// branch, such as EAUTO, writes the discriminator and no payload.
    /// </summary>
    public void GetObjectData(SerializationInfo info, StreamingContext context) {
      info.AddValue("m_initalized", m_initalized, typeof(bool));
      if (m_initalized) {
        info.AddValue("m_discriminator", m_discriminator, typeof(ENetworkTransport));
        if (m_discriminator == ENetworkTransport.EINPROC) {
          info.AddValue("m_inproc", m_inproc, typeof(InprocConnectionInfo));
        } else if (m_discriminator == ENetworkTransport.ELOCAL) {
          info.AddValue("m_local_", m_local_, typeof(LocalConnectionInfo));
        } else if (m_discriminator == ENetworkTransport.ETCP) {
          info.AddValue("m_tcp", m_tcp, typeof(TcpConnectionInfo));
        } else if (m_discriminator == ENetworkTransport.EUDP) {
          info.AddValue("m_udp", m_udp, typeof(UdpConnectionInfo));
        } else if (m_discriminator == ENetworkTransport.EMULTICAST) {
          info.AddValue("m_mcast", m_mcast, typeof(MulticastConnectionInfo));
        } else if (m_discriminator == ENetworkTransport.ERPC_TUNNEL) {
          info.AddValue("m_rpcTunnel", m_rpcTunnel, typeof(RPCTunnelConnectionInfo));
        }
      }
    }
    /// <summary>
    /// Mirrors GetObjectData. Chaining to this() first sets every field to its default, and fields
    /// not read below keep that default. Only the keys GetObjectData wrote are read back, so the
    /// branches and key names here must stay in step with it.
    /// </summary>
    private ConnectionInfo(SerializationInfo info, StreamingContext context) : this() {
      m_initalized = (bool)info.GetValue("m_initalized", typeof(bool));
      if (m_initalized) {
        m_discriminator = (ENetworkTransport)info.GetValue("m_discriminator", typeof(ENetworkTransport));
        if (m_discriminator == ENetworkTransport.EINPROC) {
          m_inproc = (InprocConnectionInfo)info.GetValue("m_inproc", typeof(InprocConnectionInfo));
        } else if (m_discriminator == ENetworkTransport.ELOCAL) {
          m_local_ = (LocalConnectionInfo)info.GetValue("m_local_", typeof(LocalConnectionInfo));
        } else if (m_discriminator == ENetworkTransport.ETCP) {
          m_tcp = (TcpConnectionInfo)info.GetValue("m_tcp", typeof(TcpConnectionInfo));
        } else if (m_discriminator == ENetworkTransport.EUDP) {
          m_udp = (UdpConnectionInfo)info.GetValue("m_udp", typeof(UdpConnectionInfo));
        } else if (m_discriminator == ENetworkTransport.EMULTICAST) {
          m_mcast = (MulticastConnectionInfo)info.GetValue("m_mcast", typeof(MulticastConnectionInfo));
        } else if (m_discriminator == ENetworkTransport.ERPC_TUNNEL) {
          m_rpcTunnel = (RPCTunnelConnectionInfo)info.GetValue("m_rpcTunnel", typeof(RPCTunnelConnectionInfo));
        }
      }
    }

    #endregion
  }
  #endregion

  #region Type EndpointStatistics
  /// <summary>
  /// Statistics snapshot returned by GetStatistics. The order numbers 0 to 5 fix the wire order as
  /// bitrate, fps, width, height, mediaType, streamType. fps is a 32-bit float, and mediaType and
  /// streamType are plain ints rather than enums.
  /// </summary>
  [RepositoryID("IDL:garvito.ru/MMSS/EndpointStatistics:1.0")]
  [IdlStruct]
  [ExplicitSerializationOrdered]
  [Serializable()]
  [StructLayout(LayoutKind.Auto)]
  public struct EndpointStatistics : IIdlEntity {
    #region Constructors
    public EndpointStatistics(long bitrate, float fps, Int32 width, Int32 height, Int32 mediaType, Int32 streamType) {
      this.bitrate = bitrate;
      this.fps = fps;
      this.width = width;
      this.height = height;
      this.mediaType = mediaType;
      this.streamType = streamType;
    }
    #endregion
    #region Fields
    [ExplicitSerializationOrderNr(0)]
    public long bitrate;
    [ExplicitSerializationOrderNr(1)]
    public float fps;
    [ExplicitSerializationOrderNr(2)]
    public int width;
    [ExplicitSerializationOrderNr(3)]
    public int height;
    [ExplicitSerializationOrderNr(4)]
    public int mediaType;
    [ExplicitSerializationOrderNr(5)]
    public int streamType;
    #endregion
  }
  #endregion

  #region Type ENetworkTransport
  /// <summary>
  /// Transport identifiers, used as ConnectionInfo's discriminator and as the element type of
  /// RequestConnection's sinkPrefs. CORBA marshals an enum by its position, so inserting or
  /// reordering members changes what peers decode. EAUTO at 5 has no ConnectionInfo branch.
  /// </summary>
  [RepositoryID("IDL:garvito.ru/MMSS/ENetworkTransport:1.0")]
  [IdlEnum]
  [Serializable()]
  public enum ENetworkTransport : int {
    EINPROC = 0,
    ELOCAL = 1,
    ETCP = 2,
    EUDP = 3,
    EMULTICAST = 4,
    EAUTO = 5,
    ERPC_TUNNEL = 6,
  }
  #endregion

  #region Type CONNECTION_GREETING
  /// <summary>
  /// Holds a narrow IDL string constant as ConstVal, and its private constructor stops instances
  /// from being created. Because the value is a C# const, it is copied into referencing assemblies
  /// at build time, so changing it requires rebuilding them.
  /// </summary>
  [RepositoryID("IDL:garvito.ru/MMSS/CONNECTION_GREETING:1.0")]
  public sealed class CONNECTION_GREETING : IIdlEntity {
    #region Constants
    [WideChar(false)]
    [StringValue]
    public const string ConstVal = "MMSSHEL0";
    #endregion

    #region Constructors
    CONNECTION_GREETING() { }
    #endregion
  }
  #endregion

  #region Type CONNECTION_COOKIE_LENGTH
  /// <summary>
  /// Holds the IDL short constant 32 as ConstVal, with the same private-constructor pattern. As a
  /// const, it is likewise compiled into code that references it.
  /// </summary>
  [RepositoryID("IDL:garvito.ru/MMSS/CONNECTION_COOKIE_LENGTH:1.0")]
  public sealed class CONNECTION_COOKIE_LENGTH : IIdlEntity {
    #region Constants
    public const short ConstVal = 32;
    #endregion

    #region Constructors
    CONNECTION_COOKIE_LENGTH() { }
    #endregion
  }
  #endregion


} // End of namespace garvito.ru.MMSS

namespace garvito.ru.MMSS.Endpoint_package {

  using System;
  using Ch.Elca.Iiop.Idl;
  using System.Runtime.Serialization;

  #region Type NotSupported
  /// <summary>
  /// User exception declared by RequestConnection. It has no fields of its own, so GetObjectData
  /// and the protected deserialization constructor only pass through to AbstractUserException.
  /// Adding fields would mean extending both.
  /// </summary>
  [RepositoryID("IDL:garvito.ru/MMSS/Endpoint/NotSupported:1.0")]
  [ExplicitSerializationOrdered]
  [Serializable()]
  public class NotSupported : Ch.Elca.Iiop.AbstractUserException, IIdlEntity {

    public override void GetObjectData(SerializationInfo info, StreamingContext context) {
      base.GetObjectData(info, context);
    }

    protected NotSupported(SerializationInfo info, StreamingContext context)
      : base(info, context) {
      // default impl
    }

    // constructors
    public NotSupported() { }
  }
  #endregion

  #region Type InvalidState
  /// <summary>
  /// User exception declared by both RequestConnection and RequestQoS. Like NotSupported, it has no
  /// data beyond what the base class serializes, and its RepositoryID nests it under the Endpoint
  /// interface.
  /// </summary>
  [RepositoryID("IDL:garvito.ru/MMSS/Endpoint/InvalidState:1.0")]
  [ExplicitSerializationOrdered]
  [Serializable()]
  public class InvalidState : Ch.Elca.Iiop.AbstractUserException, IIdlEntity {

    public override void GetObjectData(SerializationInfo info, StreamingContext context) {
      base.GetObjectData(info, context);
    }

    protected InvalidState(SerializationInfo info, StreamingContext context)
      : base(info, context) {
      // default impl
    }

    // constructors
    public InvalidState() { }
  }
  #endregion
} // End of namespace garvito.ru.MMSS.Endpoint_package
