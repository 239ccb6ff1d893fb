/*
 * Declares RcpException, derived from ApplicationException, and a set of subclasses. Each subclass
 * has only a parameterless constructor and carries no message or extra data, so the exception type
 * itself is the only information raised. NetworkScanner, at the end, has only static members and
 * forwards scan requests to static native rcpplus.NetworkScanner members.
 */
using System;
namespace Britetec.RcpPlus {

/// <summary>
/// Every other exception class in this file derives directly from this one, so a single catch of
/// RcpException covers all of them.
/// </summary>
public class RcpException : System.ApplicationException { 
	public RcpException() {}
} // class RcpException

public class UnknownErrorException : RcpException { 
	public UnknownErrorException() {}
}  // class UnknownErrorException

public class InvalidVersionException : RcpException { 
	public InvalidVersionException() {}
} // class InvalidVersionException

public class NotRegisteredException : RcpException { 
	public NotRegisteredException() {}
} // class NotRegisteredException

public class InvalidMethodException : RcpException { 
	public InvalidMethodException() {}
} // class InvalidMethodException

public class InvalidCmdException : RcpException { 
	public InvalidCmdException() {}
} // class InvalidCmdException

public class InvalidClientIdException : RcpException { 
	public InvalidClientIdException() {}
} // class InvalidClientIdException

public class InvalidAccessTypeException : RcpException { 
	public InvalidAccessTypeException() {}
} // class InvalidAccessTypeException

public class InvalidDatatTypeException : RcpException { 
	public InvalidDatatTypeException() {}
} // class InvalidDatatTypeException

public class WriteErrorException : RcpException { 
	public WriteErrorException() {}
} // class WriteErrorException

public class PacketSizeErrorException : RcpException { 
	public PacketSizeErrorException() {}
} // class PacketSizeErrorException

public class ReadNotSupportedException : RcpException { 
	public ReadNotSupportedException() {}
} // class ReadNotSupportedException

public class InvalidAuthorizationLevelException : RcpException { 
	public InvalidAuthorizationLevelException() {}
} // class InvalidAuthorizationLevelException

public class InvalidSessionIdException : RcpException { 
	public InvalidSessionIdException() {}
} // class InvalidSessionIdException

public class RetryLaterException: RcpException { 
	public RetryLaterException() {}
} // class RetryLaterException

public class ResponseTimeoutException : RcpException { 
	public ResponseTimeoutException() {}
} // class ResponseTimeoutException

public class ConnectionErrorException : RcpException { 
	public ConnectionErrorException() {}
} // class ConnectionErrorException

public class BadParameterException : RcpException { 
	public BadParameterException() {}
} // class BadParameterException

public class RegistrationFailedException : RcpException { 
	public RegistrationFailedException() {}
} // class RegistrationFailedException

public class InvalidAddressException : RcpException { 
	public InvalidAddressException() {}
} // class InvalidAddressException

/// <summary>
/// Holds no state and needs no instance; both members call the native side directly.
/// </summary>
public class NetworkScanner 
{ 
	/// <summary>
	/// Only mode comes from the caller. The other native arguments are fixed at 255, 0 and two
	/// nulls, so no callback or context reaches the native scan.
	/// </summary>
	public static unsafe void triggerScan(int mode) {
		rcpplus.NetworkScanner.triggerScan(mode,255,0,null,null) ;
	}

	/// <summary>
	/// Forwards directly to the native static member and touches no managed state.
	/// </summary>
	public static void releaseDetailBuffers() {
		rcpplus.NetworkScanner.releaseDetailBuffers() ;
	}
} // class NetworkScanner
} // namespace Britetec.RcpPlus
