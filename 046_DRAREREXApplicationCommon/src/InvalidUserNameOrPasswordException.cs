/*
 * Signals a rejected user name or password; deriving from AuthenticationException lets handlers
 * catching that base type catch it too.
 */
using System;
using System.Security.Authentication;

namespace DRAREREX.Application.Common
{
    public class InvalidUserNameOrPasswordException : AuthenticationException
    {
        public InvalidUserNameOrPasswordException() { }
        
        public InvalidUserNameOrPasswordException(string message) : base(message) { }
        
        /// <summary>
        /// Keeps the underlying failure reachable through InnerException.
        /// </summary>
        public InvalidUserNameOrPasswordException(string message, Exception innerException)
            : base(message, innerException) { }
    }
}
