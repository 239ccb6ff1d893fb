namespace garvito.ru.InfraServer.BlobIterator_package {
    /// <summary>
    /// Raised by BlobIterator.GetContent for an offset or length outside the blob. It has no members,
    /// so only its repository ID travels.
    /// </summary>
    [global::System.SerializableAttribute()]
    [global::Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/InfraServer/BlobIterator/InvalidParameter:1.0")]
    public class InvalidParameter : global::Ch.Elca.Iiop.AbstractUserException, global::Ch.Elca.Iiop.Idl.IIdlEntity {
        public InvalidParameter() {
        }

        protected InvalidParameter(global::System.Runtime.Serialization.SerializationInfo info,
                                   global::System.Runtime.Serialization.StreamingContext context)
            : base(info, context) {
        }
    }
}
