using System;
using omg.org.CORBA;

namespace garvito.ngp.Common
{
    /// <summary>
    /// The connection to a server was lost: the server could not be reached or did not answer.
    /// </summary>
    [Serializable]
    public class NetworkConnectionException : Exception
    {
        public NetworkConnectionException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected NetworkConnectionException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Whether the failure is a lost connection: this exception, or a CORBA TRANSIENT (the peer was not
        /// reached), given directly or as the inner exception.
        /// </summary>
        public static bool IsNetworkConnectionProblem(Exception exception)
        {
            for (int depth = 0; exception != null && depth < 2; depth++, exception = exception.InnerException)
            {
                if (exception is NetworkConnectionException || exception is TRANSIENT)
                    return true;
            }
            return false;
        }
    }
}
