/*
 * Declares the exception for rejected configuration and a delegate type taking a service and an
 * integer lock increment.
 */
using System;
using garvito.ngp.Common;
using garvito.ru.InfraServer;
using garvito.ru.Lifecycle.ServiceControl_package;

namespace garvito.ngp.Application
{
    delegate void TouchServiceDelegate(BaseCorbaService o, int lockIncrement);

    public class BadConfigurationException : ApplicationException
    {
        public BadConfigurationException(string message)
            : base(message)
        { }
    }
}
