/*
 * Exception thrown when a lookup finds nothing, as with detector type queries. Its four
 * constructors pass straight through to ApplicationException, including the serialization one.
 */
using System;
using System.Runtime.Serialization;

namespace Drarerex.Ngp.BusinessLayer.Configuration.Parser
{
    public class NotFoundException : ApplicationException 
    {
        public NotFoundException() : base() { }
        public NotFoundException(string message) : base(message) { }
        public NotFoundException(string message, Exception innerException) : base(message, innerException) { }
        public NotFoundException(SerializationInfo info, StreamingContext context) : base(info, context) { }        
    }
}
