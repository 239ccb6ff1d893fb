/*
 * A serializable exception type with only a parameterless constructor and the protected
 * constructor that deserialization uses.
 */
using System.Runtime.Serialization;
using System;
using System.Security.Permissions;

namespace b {
[Serializable]
class OpenMPWithMultipleAppdomainsException : Exception
{
	/// <summary>
	/// Lets the serializer rebuild the exception from SerializationInfo.
	/// </summary>
	protected OpenMPWithMultipleAppdomainsException(SerializationInfo info, StreamingContext context) : base(info, context)
	{
	}
	
	public OpenMPWithMultipleAppdomainsException() : base() 
	{
	}
}
} // namespace b
