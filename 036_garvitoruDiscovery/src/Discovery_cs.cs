/*
 * Defines the CORBA user exceptions and the progress enum of the Discovery IDL module for
 * IIOP.NET. None of the three exceptions has data members. The RepositoryID string ties each type
 * to its IDL name, and the other side of an IIOP call matches a raised exception or enum by that
 * name.
 */
using System;
using Ch.Elca.Iiop;
using Ch.Elca.Iiop.Idl;
using omg.org.CORBA;

namespace garvito.ru.Discovery{
  [System.Serializable()]
  [RepositoryID("IDL:garvito.ru/Discovery/XUnknownDeviceType:1.0")]
  [ExplicitSerializationOrdered] //no attributes in this exception
  public class XUnknownDeviceType : AbstractUserException, IIdlEntity {

    /// <summary>
    /// Only forwards to the base, since the exception adds no fields; a field added later must be
    /// written here and read back in the protected constructor.
    /// </summary>
    public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, 
				     System.Runtime.Serialization.StreamingContext context)
    {
    	base.GetObjectData(info, context);
    }
    /// <summary>
    /// Counterpart of GetObjectData, used by .NET serialization to rebuild an instance.
    /// </summary>
    protected XUnknownDeviceType( System.Runtime.Serialization.SerializationInfo info, 
				  System.Runtime.Serialization.StreamingContext context )
    : base(info, context)
    {

    }
    public XUnknownDeviceType() : base() {

    }
  }



}

namespace garvito.ru.Discovery{


  /// <summary>
  /// Same empty pattern as XUnknownDeviceType, differing only in its repository id.
  /// </summary>
  [System.Serializable()]
  [RepositoryID("IDL:garvito.ru/Discovery/XInvalidCriteria:1.0")]
  [ExplicitSerializationOrdered] //no attributes in this exception
  public class XInvalidCriteria : AbstractUserException, IIdlEntity {

    public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, 
				     System.Runtime.Serialization.StreamingContext context)
    {
    	base.GetObjectData(info, context);
    }
    protected XInvalidCriteria( System.Runtime.Serialization.SerializationInfo info, 
				  System.Runtime.Serialization.StreamingContext context )
    : base(info, context)
    {

    }
    public XInvalidCriteria() : base() {

    }
  }



}

namespace garvito.ru.Discovery{


  /// <summary>
  /// Same empty pattern again, under its own repository id.
  /// </summary>
  [System.Serializable()]
  [RepositoryID("IDL:garvito.ru/Discovery/XRequestInterrupted:1.0")]
  [ExplicitSerializationOrdered] //no attributes in this exception
  public class XRequestInterrupted : AbstractUserException, IIdlEntity {

    public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, 
				     System.Runtime.Serialization.StreamingContext context)
    {
    	base.GetObjectData(info, context);
    }
    protected XRequestInterrupted( System.Runtime.Serialization.SerializationInfo info, 
				  System.Runtime.Serialization.StreamingContext context )
    : base(info, context)
    {

    }
    public XRequestInterrupted() : base() {

    }
  }



}

namespace garvito.ru.Discovery{
  [System.Serializable()]
  [RepositoryID("IDL:garvito.ru/Discovery/EProgress:1.0")]
  [IdlEnum]
  public enum EProgress : int {
    /// <summary>
    /// Members are numbered from zero in declaration order, so EP_RUNNING is 2; reordering them
    /// changes the value both ends of a call see.
    /// </summary>
    EP_UNKNOWN,
    EP_NEVER_RAN,
    EP_RUNNING,
    EP_COMPLETED,
    EP_INTERRUPTED
  }


}
