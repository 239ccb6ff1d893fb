// Stand-in for the IIOP.NET runtime: CORBA system exceptions (omg.org.CORBA) and the base of IDL user exceptions (Ch.Elca.Iiop).
using System;
using System.Runtime.Serialization;

namespace omg.org.CORBA {

    public enum CompletionStatus {
        Completed_Yes,
        Completed_No,
        Completed_MayBe
    }

    /// <summary>Base of the CORBA system exceptions; travels between processes like any serializable exception.</summary>
    [Serializable]
    public abstract class AbstractCORBASystemException : Exception {
        private readonly int _minor;
        private readonly CompletionStatus _status;

        protected AbstractCORBASystemException(string reason, int minor, CompletionStatus status)
            : base(reason + ", minor: " + minor + ", completed: " + status) {
            _minor = minor;
            _status = status;
        }

        protected AbstractCORBASystemException(string reason, int minor, CompletionStatus status, Exception innerException)
            : base(reason + ", minor: " + minor + ", completed: " + status, innerException) {
            _minor = minor;
            _status = status;
        }

        protected AbstractCORBASystemException(SerializationInfo info, StreamingContext context) : base(info, context) {
            _minor = info.GetInt32("minor");
            _status = (CompletionStatus)info.GetInt32("status");
        }

        public int Minor {
            get { return _minor; }
        }

        public CompletionStatus Status {
            get { return _status; }
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context) {
            base.GetObjectData(info, context);
            info.AddValue("minor", _minor);
            info.AddValue("status", (int)_status);
        }
    }

    [Serializable]
    public class BAD_OPERATION : AbstractCORBASystemException {
        public BAD_OPERATION(int minor, CompletionStatus status) : base("CORBA system exception : BAD_OPERATION", minor, status) {
        }

        protected BAD_OPERATION(SerializationInfo info, StreamingContext context) : base(info, context) {
        }
    }

    [Serializable]
    public class BAD_PARAM : AbstractCORBASystemException {
        public BAD_PARAM(int minor, CompletionStatus status) : base("CORBA system exception : BAD_PARAM", minor, status) {
        }

        protected BAD_PARAM(SerializationInfo info, StreamingContext context) : base(info, context) {
        }
    }

    /// <summary>The peer could not be reached; the call may succeed when tried again.</summary>
    [Serializable]
    public class TRANSIENT : AbstractCORBASystemException {
        public TRANSIENT(int minor, CompletionStatus status, Exception innerException)
            : base("CORBA system exception : TRANSIENT", minor, status, innerException) {
        }

        protected TRANSIENT(SerializationInfo info, StreamingContext context) : base(info, context) {
        }
    }

    /// <summary>The peer was reached but the object is no longer served there.</summary>
    [Serializable]
    public class OBJECT_NOT_EXIST : AbstractCORBASystemException {
        public OBJECT_NOT_EXIST(int minor, CompletionStatus status, Exception innerException)
            : base("CORBA system exception : OBJECT_NOT_EXIST", minor, status, innerException) {
        }

        protected OBJECT_NOT_EXIST(SerializationInfo info, StreamingContext context) : base(info, context) {
        }
    }

    /// <summary>The peer did not answer in time.</summary>
    [Serializable]
    public class TIMEOUT : AbstractCORBASystemException {
        public TIMEOUT(int minor, CompletionStatus status, Exception innerException)
            : base("CORBA system exception : TIMEOUT", minor, status, innerException) {
        }

        protected TIMEOUT(SerializationInfo info, StreamingContext context) : base(info, context) {
        }
    }
}

namespace Ch.Elca.Iiop {

    /// <summary>Base of the exceptions declared in IDL.</summary>
    [Serializable]
    public abstract class AbstractUserException : Exception {
        protected AbstractUserException() {
        }

        protected AbstractUserException(string reason) : base(reason) {
        }

        protected AbstractUserException(SerializationInfo info, StreamingContext context) : base(info, context) {
        }
    }
}
