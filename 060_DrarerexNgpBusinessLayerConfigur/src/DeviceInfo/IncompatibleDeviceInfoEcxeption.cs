/*
 * An ApplicationException subtype with the usual empty, message, message-plus-inner-exception and
 * serialization constructors, each passing its arguments straight to the base class.
 */
using System;
using System.Runtime.Serialization;

namespace Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo
{
    public class IncompatibleDeviceInfoEcxeption : ApplicationException
    {
        public IncompatibleDeviceInfoEcxeption() { }

        public IncompatibleDeviceInfoEcxeption(string message) : base(message) { }

        public IncompatibleDeviceInfoEcxeption(string message, Exception innerException) : base(message, innerException) { }

        public IncompatibleDeviceInfoEcxeption(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
