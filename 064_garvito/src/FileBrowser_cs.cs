/*
 * Declares the types a client uses to talk to a remote file-system server over CORBA IIOP through
 * the Ch.Elca.Iiop library: user exceptions, value structs, enums and remote interfaces, each
 * tagged with a repository ID that ties it to its IDL counterpart. The public File, Folder and
 * FileSystemObject interfaces model each entry as a remote object whose calls return further
 * references, such as subfolders, files or a parent folder. The Internal FileSystemBrowser instead
 * works by path, takes an SCredentials value on every call and returns SFileInfo or SSpaceInfo
 * structs. Failures come back as the exception classes declared here, listed per operation by
 * ThrowsIdlExceptionAttribute. Field order numbers, string attributes and enum values define what
 * goes on the wire, so both peers must keep them identical.
 */
namespace garvito{
    namespace ru{
        namespace InfraServer{
            /// <summary>
            /// Listed as a possible failure by every operation in this document except getName,
            /// getPath, getPermissions and hasRawContent. It has no fields, so raising it tells the
            /// caller only which exception occurred, identified by the repository ID below.
            /// </summary>
            [global::System.SerializableAttribute()]
            [global::Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/InfraServer/PermissionError:1.0")]
            [global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered()]
            public class PermissionError : global::Ch.Elca.Iiop.AbstractUserException, global::Ch.Elca.Iiop.Idl.IIdlEntity
            {
                /// <summary>
                /// Writes only what the base exception writes, because the class declares no fields
                /// of its own. If a field is added, it must also be written here and read back in
                /// the protected constructor, or it is lost in a round trip.
                /// </summary>
                public override void GetObjectData(
                    global::System.Runtime.Serialization.SerializationInfo info, 
                    global::System.Runtime.Serialization.StreamingContext context)
                {
                    base.GetObjectData(info, context);
                }
                /// <summary>
                /// .NET serialization calls this constructor for ISerializable types. It restores
                /// base state only, matching GetObjectData above.
                /// </summary>
                protected PermissionError(
                    global::System.Runtime.Serialization.SerializationInfo info, 
                    global::System.Runtime.Serialization.StreamingContext context)
                    : base(info, context)
                {
                }
                /// <summary>
                /// Lets code create and throw the exception with no arguments; all state comes from
                /// the base class.
                /// </summary>
                public PermissionError()
                    : base()
                {
                }
            }
            /// <summary>
            /// Listed by createFolder, createFile, getFolder, getFile and isSameLocation, and by
            /// all three FileSystemBrowser calls. setName takes a name too but does not list it.
            /// </summary>
            [global::System.SerializableAttribute()]
            [global::Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/InfraServer/BadName:1.0")]
            [global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered()]
            public class BadName : global::Ch.Elca.Iiop.AbstractUserException, global::Ch.Elca.Iiop.Idl.IIdlEntity
            {
                public override void GetObjectData(
                    global::System.Runtime.Serialization.SerializationInfo info, 
                    global::System.Runtime.Serialization.StreamingContext context)
                {
                    base.GetObjectData(info, context);
                }
                /// <summary>
                /// Same serialization pattern as PermissionError: base state only, because there
                /// are no fields.
                /// </summary>
                protected BadName(
                    global::System.Runtime.Serialization.SerializationInfo info, 
                    global::System.Runtime.Serialization.StreamingContext context)
                    : base(info, context)
                {
                }
                public BadName()
                    : base()
                {
                }
            }
            /// <summary>
            /// Listed only by setName, createFolder and createFile, the operations that give an
            /// entry a name.
            /// </summary>
            [global::System.SerializableAttribute()]
            [global::Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/InfraServer/AlreadyExists:1.0")]
            [global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered()]
            public class AlreadyExists : global::Ch.Elca.Iiop.AbstractUserException, global::Ch.Elca.Iiop.Idl.IIdlEntity
            {
                public override void GetObjectData(
                    global::System.Runtime.Serialization.SerializationInfo info, 
                    global::System.Runtime.Serialization.StreamingContext context)
                {
                    base.GetObjectData(info, context);
                }
                protected AlreadyExists(
                    global::System.Runtime.Serialization.SerializationInfo info, 
                    global::System.Runtime.Serialization.StreamingContext context)
                    : base(info, context)
                {
                }
                public AlreadyExists()
                    : base()
                {
                }
            }
            /// <summary>
            /// Listed only by EraseHeadFirstBlock, Resize and putData on File.
            /// </summary>
            [global::System.SerializableAttribute()]
            [global::Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/InfraServer/OutOfSpace:1.0")]
            [global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered()]
            public class OutOfSpace : global::Ch.Elca.Iiop.AbstractUserException, global::Ch.Elca.Iiop.Idl.IIdlEntity
            {
                public override void GetObjectData(
                    global::System.Runtime.Serialization.SerializationInfo info, 
                    global::System.Runtime.Serialization.StreamingContext context)
                {
                    base.GetObjectData(info, context);
                }
                protected OutOfSpace(
                    global::System.Runtime.Serialization.SerializationInfo info, 
                    global::System.Runtime.Serialization.StreamingContext context)
                    : base(info, context)
                {
                }
                public OutOfSpace()
                    : base()
                {
                }
            }
            /// <summary>
            /// Listed only by ListDirectory and GetSpace on the Internal browser.
            /// </summary>
            [global::System.SerializableAttribute()]
            [global::Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/InfraServer/NotADirectory:1.0")]
            [global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered()]
            public class NotADirectory : global::Ch.Elca.Iiop.AbstractUserException, global::Ch.Elca.Iiop.Idl.IIdlEntity
            {
                public override void GetObjectData(
                    global::System.Runtime.Serialization.SerializationInfo info, 
                    global::System.Runtime.Serialization.StreamingContext context)
                {
                    base.GetObjectData(info, context);
                }
                protected NotADirectory(
                    global::System.Runtime.Serialization.SerializationInfo info, 
                    global::System.Runtime.Serialization.StreamingContext context)
                    : base(info, context)
                {
                }
                public NotADirectory()
                    : base()
                {
                }
            }
        }
    }
}
namespace garvito.ru.InfraServer{
    namespace Internal{
        /// <summary>
        /// Describes one file-system entry; GetFileInfo returns one and ListDirectory returns an
        /// array. LayoutKind.Auto lets the runtime arrange the fields in memory as it likes, so the
        /// ExplicitSerializationOrderNr values, not memory or declaration order, fix the
        /// marshalling order.
        /// </summary>
        [global::System.SerializableAttribute()]
        [global::System.Runtime.InteropServices.StructLayoutAttribute(global::System.Runtime.InteropServices.LayoutKind.Auto)]
        [global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered()]
        [global::Ch.Elca.Iiop.Idl.IdlStructAttribute()]
        [global::Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/InfraServer/Internal/SFileInfo:1.0")]
        public struct SFileInfo : global::Ch.Elca.Iiop.Idl.IIdlEntity
        {
            /// <summary>
            /// WideChar true marshals this as a wide IDL string, and StringValueAttribute makes it
            /// a plain string rather than a boxed value type. Order 0 puts it first in the struct's
            /// encoding.
            /// </summary>
            [global::Ch.Elca.Iiop.Idl.WideCharAttribute(true)]
            [global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]
            [global::Ch.Elca.Iiop.Idl.StringValueAttribute()]
            public string path;
            /// <summary>
            /// Second member in the encoding, marshalled the same way as path.
            /// </summary>
            [global::Ch.Elca.Iiop.Idl.WideCharAttribute(true)]
            [global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(1)]
            [global::Ch.Elca.Iiop.Idl.StringValueAttribute()]
            public string name;
            /// <summary>
            /// A default-constructed SFileInfo holds FT_UNSPECIFIED here, because that member has
            /// the value 0.
            /// </summary>
            [global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(2)]
            public garvito.ru.InfraServer.Internal.FileType type;
            /// <summary>
            /// Uses the enum from the public InfraServer namespace, although the struct itself is
            /// Internal; a default value is FSP_None.
            /// </summary>
            [global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(3)]
            public garvito.ru.InfraServer.FSPermissions perms;
            /// <summary>
            /// A C# long is 64-bit signed, matching IDL long long, so sizes above 2 GiB fit; for
            /// example, 5 GiB is 5368709120, which is far beyond int's limit of 2147483647.
            /// </summary>
            [global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(4)]
            public long size;
            /// <summary>
            /// Parameters follow the marshalling order 0 through 4. Using default(SFileInfo)
            /// instead leaves both strings null.
            /// </summary>
            public SFileInfo(
                string path, 
                string name, 
                garvito.ru.InfraServer.Internal.FileType type, 
                garvito.ru.InfraServer.FSPermissions perms, 
                long size)
            {
                this.path = path;
                this.name = name;
                this.type = type;
                this.perms = perms;
                this.size = size;
            }
        }
        /// <summary>
        /// Filter argument for ListDirectory that pairs a file type with a name pattern. It has the
        /// same auto layout and explicit marshalling order as SFileInfo.
        /// </summary>
        [global::System.SerializableAttribute()]
        [global::System.Runtime.InteropServices.StructLayoutAttribute(global::System.Runtime.InteropServices.LayoutKind.Auto)]
        [global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered()]
        [global::Ch.Elca.Iiop.Idl.IdlStructAttribute()]
        [global::Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/InfraServer/Internal/SFilter:1.0")]
        public struct SFilter : global::Ch.Elca.Iiop.Idl.IIdlEntity
        {
            /// <summary>
            /// new SFilter() or default(SFilter) yields FT_UNSPECIFIED here and a null namePattern.
            /// </summary>
            [global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]
            public garvito.ru.InfraServer.Internal.FileType type;
            /// <summary>
            /// Second member on the wire, sent as a wide, plain IDL string.
            /// </summary>
            [global::Ch.Elca.Iiop.Idl.WideCharAttribute(true)]
            [global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(1)]
            [global::Ch.Elca.Iiop.Idl.StringValueAttribute()]
            public string namePattern;
            public SFilter(garvito.ru.InfraServer.Internal.FileType type, string namePattern)
            {
                this.type = type;
                this.namePattern = namePattern;
            }
        }
        /// <summary>
        /// Result of GetSpace: two 64-bit counters, passed by value.
        /// </summary>
        [global::System.SerializableAttribute()]
        [global::System.Runtime.InteropServices.StructLayoutAttribute(global::System.Runtime.InteropServices.LayoutKind.Auto)]
        [global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered()]
        [global::Ch.Elca.Iiop.Idl.IdlStructAttribute()]
        [global::Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/InfraServer/Internal/SSpaceInfo:1.0")]
        public struct SSpaceInfo : global::Ch.Elca.Iiop.Idl.IIdlEntity
        {
            /// <summary>
            /// Order 0 is capacity and order 1 is free. Swapping the numbers would swap the two
            /// values as the peer decodes them.
            /// </summary>
            [global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]
            public long capacity;
            [global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(1)]
            public long free;
            /// <summary>
            /// Parameter order matches the marshalling order, capacity first.
            /// </summary>
            public SSpaceInfo(long capacity, long free)
            {
                this.capacity = capacity;
                this.free = free;
            }
        }
        /// <summary>
        /// Unlike the exceptions above, this one carries a detail string. Only ListDirectory lists
        /// it.
        /// </summary>
        [global::System.SerializableAttribute()]
        [global::Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/InfraServer/Internal/InvalidArgument:1.0")]
        [global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered()]
        public class InvalidArgument : global::Ch.Elca.Iiop.AbstractUserException, global::Ch.Elca.Iiop.Idl.IIdlEntity
        {
            /// <summary>
            /// WideChar false, so this travels as a narrow IDL string, unlike the wide strings used
            /// elsewhere in this document.
            /// </summary>
            [global::Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
            [global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]
            [global::Ch.Elca.Iiop.Idl.StringValueAttribute()]
            public string what;
            public override void GetObjectData(
                global::System.Runtime.Serialization.SerializationInfo info, 
                global::System.Runtime.Serialization.StreamingContext context)
            {
                // Base state must be written first; the detail string is added after it.
                base.GetObjectData(info, context);
                // The key "what" must match the key read in the protected constructor.
                // SerializationInfo.GetValue throws when a key is missing.
                info.AddValue("what", this.what, typeof(string));
            }
            protected InvalidArgument(
                global::System.Runtime.Serialization.SerializationInfo info, 
                global::System.Runtime.Serialization.StreamingContext context)
                : base(info, context)
            {
                // Reads back the value that GetObjectData stored. The cast accepts null, so an
                // exception thrown without detail text round-trips with what still null.
                what = ((string)(info.GetValue("what", typeof(string))));
            }
            /// <summary>
            /// Leaves what null; assign it before throwing to give the caller a message.
            /// </summary>
            public InvalidArgument()
                : base()
            {
            }
        }
        /// <summary>
        /// Same shape and serialization as InvalidArgument, a single narrow string, but with a
        /// distinct repository ID so that a caller can tell the two apart. Only ListDirectory lists
        /// it.
        /// </summary>
        [global::System.SerializableAttribute()]
        [global::Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/InfraServer/Internal/FailedPrecondition:1.0")]
        [global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered()]
        public class FailedPrecondition : global::Ch.Elca.Iiop.AbstractUserException, global::Ch.Elca.Iiop.Idl.IIdlEntity
        {
            /// <summary>
            /// Attribute order on a field has no effect; the order number 0 is what places it in
            /// the encoding.
            /// </summary>
            [global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]
            [global::Ch.Elca.Iiop.Idl.StringValueAttribute()]
            [global::Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
            public string what;
            public override void GetObjectData(
                global::System.Runtime.Serialization.SerializationInfo info, 
                global::System.Runtime.Serialization.StreamingContext context)
            {
                base.GetObjectData(info, context);
                // Uses the same key as the protected constructor below, as in InvalidArgument.
                info.AddValue("what", this.what, typeof(string));
            }
            protected FailedPrecondition(
                global::System.Runtime.Serialization.SerializationInfo info, 
                global::System.Runtime.Serialization.StreamingContext context)
                : base(info, context)
            {
                // Null survives the cast here as well.
                what = ((string)(info.GetValue("what", typeof(string))));
            }
            /// <summary>
            /// what stays null unless set before throwing.
            /// </summary>
            public FailedPrecondition()
                : base()
            {
            }
        }
        /// <summary>
        /// Username and password sent by value with every FileSystemBrowser call. No operation in
        /// this document opens a session, so each request carries its own copy.
        /// </summary>
        [global::System.SerializableAttribute()]
        [global::System.Runtime.InteropServices.StructLayoutAttribute(global::System.Runtime.InteropServices.LayoutKind.Auto)]
        [global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered()]
        [global::Ch.Elca.Iiop.Idl.IdlStructAttribute()]
        [global::Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/InfraServer/Internal/SCredentials:1.0")]
        public struct SCredentials : global::Ch.Elca.Iiop.Idl.IIdlEntity
        {
            /// <summary>
            /// Order 0, wide string.
            /// </summary>
            [global::Ch.Elca.Iiop.Idl.WideCharAttribute(true)]
            [global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]
            [global::Ch.Elca.Iiop.Idl.StringValueAttribute()]
            public string username;
            /// <summary>
            /// Order 1, wide string, sent in the same struct as the username.
            /// </summary>
            [global::Ch.Elca.Iiop.Idl.WideCharAttribute(true)]
            [global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(1)]
            [global::Ch.Elca.Iiop.Idl.StringValueAttribute()]
            public string password;
            /// <summary>
            /// Positional constructor; default(SCredentials) leaves both fields null.
            /// </summary>
            public SCredentials(string username, string password)
            {
                this.username = username;
                this.password = password;
            }
        }
    }
}
namespace garvito.ru{
    namespace InfraServer{
        /// <summary>
        /// Members are numbered 0 to 3 in declaration order, which matches their position in the
        /// IDL enum. Reordering or renumbering them changes what a peer decodes.
        /// </summary>
        [global::Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/InfraServer/FSPermissions:1.0")]
        [global::Ch.Elca.Iiop.Idl.IdlEnumAttribute()]
        [global::System.SerializableAttribute()]
        public enum FSPermissions : int
        {
            /// <summary>
            /// Zero, so it is the value of any uninitialised perms field.
            /// </summary>
            FSP_None = 0,
            FSP_Read = 1,
            FSP_Write = 2,
            /// <summary>
            /// Numerically equals FSP_Read | FSP_Write (1 | 2 = 3), so that bitwise combination
            /// compares equal to FSP_Both even though the enum carries no Flags attribute.
            /// </summary>
            FSP_Both = 3,
        }
        /// <summary>
        /// Remote reference to a file. It inherits name, path, parent, permission and removal
        /// operations from FileSystemObject. Content moves through BlobIterator references in
        /// readData and putData rather than through arrays.
        /// </summary>
        [global::Ch.Elca.Iiop.Idl.InterfaceTypeAttribute(global::Ch.Elca.Iiop.Idl.IdlTypeInterface.ConcreteInterface)]
        [global::Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/InfraServer/File:1.0")]
        public interface File : global::Ch.Elca.Iiop.Idl.IIdlEntity, garvito.ru.InfraServer.FileSystemObject
        {
            /// <summary>
            /// This operation, Resize and putData are the only File operations that list
            /// OutOfSpace.
            /// </summary>
            [global::Ch.Elca.Iiop.Idl.ThrowsIdlExceptionAttribute(typeof(garvito.ru.InfraServer.PermissionError))]
            [global::Ch.Elca.Iiop.Idl.FromIdlNameAttribute("EraseHeadFirstBlock")]
            [global::Ch.Elca.Iiop.Idl.ThrowsIdlExceptionAttribute(typeof(garvito.ru.InfraServer.OutOfSpace))]
            void EraseHeadFirstBlock();
            /// <summary>
            /// Returns a remote BlobIterator reference, not the bytes themselves.
            /// </summary>
            [global::Ch.Elca.Iiop.Idl.FromIdlNameAttribute("readData")]
            [global::Ch.Elca.Iiop.Idl.ThrowsIdlExceptionAttribute(typeof(garvito.ru.InfraServer.PermissionError))]
            garvito.ru.InfraServer.BlobIterator readData();
            /// <summary>
            /// Result is 64-bit, the same width as SFileInfo.size.
            /// </summary>
            [global::Ch.Elca.Iiop.Idl.FromIdlNameAttribute("getSize")]
            [global::Ch.Elca.Iiop.Idl.ThrowsIdlExceptionAttribute(typeof(garvito.ru.InfraServer.PermissionError))]
            long getSize();
            /// <summary>
            /// Takes a 64-bit size and can fail with OutOfSpace as well as PermissionError.
            /// </summary>
            [global::Ch.Elca.Iiop.Idl.ThrowsIdlExceptionAttribute(typeof(garvito.ru.InfraServer.PermissionError))]
            [global::Ch.Elca.Iiop.Idl.ThrowsIdlExceptionAttribute(typeof(garvito.ru.InfraServer.OutOfSpace))]
            [global::Ch.Elca.Iiop.Idl.FromIdlNameAttribute("Resize")]
            void Resize(long size);
            /// <summary>
            /// Lists only PermissionError.
            /// </summary>
            [global::Ch.Elca.Iiop.Idl.ThrowsIdlExceptionAttribute(typeof(garvito.ru.InfraServer.PermissionError))]
            [global::Ch.Elca.Iiop.Idl.FromIdlNameAttribute("isRawPartition")]
            bool isRawPartition();
            /// <summary>
            /// The argument is an object reference, so the data source is passed as a BlobIterator
            /// object rather than as an array.
            /// </summary>
            [global::Ch.Elca.Iiop.Idl.ThrowsIdlExceptionAttribute(typeof(garvito.ru.InfraServer.PermissionError))]
            [global::Ch.Elca.Iiop.Idl.ThrowsIdlExceptionAttribute(typeof(garvito.ru.InfraServer.OutOfSpace))]
            [global::Ch.Elca.Iiop.Idl.FromIdlNameAttribute("putData")]
            void putData(garvito.ru.InfraServer.BlobIterator data);
        }
        /// <summary>
        /// Base interface shared by File and Folder. Its operations work on either kind of entry.
        /// </summary>
        [global::Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/InfraServer/FileSystemObject:1.0")]
        [global::Ch.Elca.Iiop.Idl.InterfaceTypeAttribute(global::Ch.Elca.Iiop.Idl.IdlTypeInterface.ConcreteInterface)]
        public interface FileSystemObject : global::Ch.Elca.Iiop.Idl.IIdlEntity
        {
            /// <summary>
            /// Declares no exceptions. The return attributes apply the same wide, plain-string
            /// marshalling to the result that parameters get.
            /// </summary>
            [return : global::Ch.Elca.Iiop.Idl.WideCharAttribute(true)]
            [return : global::Ch.Elca.Iiop.Idl.StringValueAttribute()]
            [global::Ch.Elca.Iiop.Idl.FromIdlNameAttribute("getName")]
            string getName();
            /// <summary>
            /// Returns a reference whose static type is the base interface, so a caller holding a
            /// Folder or a File must cast the result to reach the type-specific operations.
            /// </summary>
            [global::Ch.Elca.Iiop.Idl.FromIdlNameAttribute("setName")]
            [global::Ch.Elca.Iiop.Idl.ThrowsIdlExceptionAttribute(typeof(garvito.ru.InfraServer.AlreadyExists))]
            [global::Ch.Elca.Iiop.Idl.ThrowsIdlExceptionAttribute(typeof(garvito.ru.InfraServer.PermissionError))]
            garvito.ru.InfraServer.FileSystemObject setName([global::Ch.Elca.Iiop.Idl.WideCharAttribute(true)] [global::Ch.Elca.Iiop.Idl.StringValueAttribute()] string name);
            /// <summary>
            /// Declares no exceptions; wide-string result.
            /// </summary>
            [return : global::Ch.Elca.Iiop.Idl.WideCharAttribute(true)]
            [return : global::Ch.Elca.Iiop.Idl.StringValueAttribute()]
            [global::Ch.Elca.Iiop.Idl.FromIdlNameAttribute("getPath")]
            string getPath();
            /// <summary>
            /// Returns a Folder reference, so the caller can walk upward and call folder operations
            /// on the result directly.
            /// </summary>
            [global::Ch.Elca.Iiop.Idl.FromIdlNameAttribute("getParent")]
            [global::Ch.Elca.Iiop.Idl.ThrowsIdlExceptionAttribute(typeof(garvito.ru.InfraServer.PermissionError))]
            garvito.ru.InfraServer.Folder getParent();
            /// <summary>
            /// Declares no exceptions and returns one of the four FSPermissions members.
            /// </summary>
            [global::Ch.Elca.Iiop.Idl.FromIdlNameAttribute("getPermissions")]
            garvito.ru.InfraServer.FSPermissions getPermissions();
            /// <summary>
            /// Lists only PermissionError.
            /// </summary>
            [global::Ch.Elca.Iiop.Idl.FromIdlNameAttribute("Remove")]
            [global::Ch.Elca.Iiop.Idl.ThrowsIdlExceptionAttribute(typeof(garvito.ru.InfraServer.PermissionError))]
            void Remove();
            /// <summary>
            /// Takes a path string rather than an object reference and lists BadName alongside
            /// PermissionError.
            /// </summary>
            [global::Ch.Elca.Iiop.Idl.FromIdlNameAttribute("isSameLocation")]
            [global::Ch.Elca.Iiop.Idl.ThrowsIdlExceptionAttribute(typeof(garvito.ru.InfraServer.BadName))]
            [global::Ch.Elca.Iiop.Idl.ThrowsIdlExceptionAttribute(typeof(garvito.ru.InfraServer.PermissionError))]
            bool isSameLocation([global::Ch.Elca.Iiop.Idl.WideCharAttribute(true)] [global::Ch.Elca.Iiop.Idl.StringValueAttribute()] string path);
        }
        /// <summary>
        /// Remote reference to a directory. It inherits the FileSystemObject operations and adds
        /// navigation, creation and space queries.
        /// </summary>
        [global::Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/InfraServer/Folder:1.0")]
        [global::Ch.Elca.Iiop.Idl.InterfaceTypeAttribute(global::Ch.Elca.Iiop.Idl.IdlTypeInterface.ConcreteInterface)]
        public interface Folder : global::Ch.Elca.Iiop.Idl.IIdlEntity, garvito.ru.InfraServer.FileSystemObject
        {
            /// <summary>
            /// Returns an array of remote Folder references, marked as an IDL sequence.
            /// </summary>
            [return : global::Ch.Elca.Iiop.Idl.IdlSequenceAttribute(0)]
            [global::Ch.Elca.Iiop.Idl.FromIdlNameAttribute("getSubfolders")]
            [global::Ch.Elca.Iiop.Idl.ThrowsIdlExceptionAttribute(typeof(garvito.ru.InfraServer.PermissionError))]
            garvito.ru.InfraServer.Folder[] getSubfolders();
            /// <summary>
            /// Returns an array of remote File references, marked as an IDL sequence.
            /// </summary>
            [return : global::Ch.Elca.Iiop.Idl.IdlSequenceAttribute(0)]
            [global::Ch.Elca.Iiop.Idl.FromIdlNameAttribute("getFiles")]
            [global::Ch.Elca.Iiop.Idl.ThrowsIdlExceptionAttribute(typeof(garvito.ru.InfraServer.PermissionError))]
            garvito.ru.InfraServer.File[] getFiles();
            /// <summary>
            /// Returns the new folder as a remote reference; it lists three exceptions, the same
            /// set as createFile.
            /// </summary>
            [global::Ch.Elca.Iiop.Idl.FromIdlNameAttribute("createFolder")]
            [global::Ch.Elca.Iiop.Idl.ThrowsIdlExceptionAttribute(typeof(garvito.ru.InfraServer.AlreadyExists))]
            [global::Ch.Elca.Iiop.Idl.ThrowsIdlExceptionAttribute(typeof(garvito.ru.InfraServer.BadName))]
            [global::Ch.Elca.Iiop.Idl.ThrowsIdlExceptionAttribute(typeof(garvito.ru.InfraServer.PermissionError))]
            garvito.ru.InfraServer.Folder createFolder([global::Ch.Elca.Iiop.Idl.WideCharAttribute(true)] [global::Ch.Elca.Iiop.Idl.StringValueAttribute()] string name);
            /// <summary>
            /// Its attributes appear in a different order from createFolder's, but the same three
            /// exceptions are declared.
            /// </summary>
            [global::Ch.Elca.Iiop.Idl.ThrowsIdlExceptionAttribute(typeof(garvito.ru.InfraServer.BadName))]
            [global::Ch.Elca.Iiop.Idl.ThrowsIdlExceptionAttribute(typeof(garvito.ru.InfraServer.AlreadyExists))]
            [global::Ch.Elca.Iiop.Idl.FromIdlNameAttribute("createFile")]
            [global::Ch.Elca.Iiop.Idl.ThrowsIdlExceptionAttribute(typeof(garvito.ru.InfraServer.PermissionError))]
            garvito.ru.InfraServer.File createFile([global::Ch.Elca.Iiop.Idl.StringValueAttribute()] [global::Ch.Elca.Iiop.Idl.WideCharAttribute(true)] string name);
            /// <summary>
            /// Looks up by relativePath, unlike isSameLocation, which takes a path.
            /// </summary>
            [global::Ch.Elca.Iiop.Idl.ThrowsIdlExceptionAttribute(typeof(garvito.ru.InfraServer.BadName))]
            [global::Ch.Elca.Iiop.Idl.ThrowsIdlExceptionAttribute(typeof(garvito.ru.InfraServer.PermissionError))]
            [global::Ch.Elca.Iiop.Idl.FromIdlNameAttribute("getFolder")]
            garvito.ru.InfraServer.Folder getFolder([global::Ch.Elca.Iiop.Idl.WideCharAttribute(true)] [global::Ch.Elca.Iiop.Idl.StringValueAttribute()] string relativePath);
            /// <summary>
            /// Same lookup as getFolder, but returns a File reference.
            /// </summary>
            [global::Ch.Elca.Iiop.Idl.FromIdlNameAttribute("getFile")]
            [global::Ch.Elca.Iiop.Idl.ThrowsIdlExceptionAttribute(typeof(garvito.ru.InfraServer.BadName))]
            [global::Ch.Elca.Iiop.Idl.ThrowsIdlExceptionAttribute(typeof(garvito.ru.InfraServer.PermissionError))]
            garvito.ru.InfraServer.File getFile([global::Ch.Elca.Iiop.Idl.WideCharAttribute(true)] [global::Ch.Elca.Iiop.Idl.StringValueAttribute()] string relativePath);
            /// <summary>
            /// 64-bit result; lists only PermissionError.
            /// </summary>
            [global::Ch.Elca.Iiop.Idl.ThrowsIdlExceptionAttribute(typeof(garvito.ru.InfraServer.PermissionError))]
            [global::Ch.Elca.Iiop.Idl.FromIdlNameAttribute("getFreeSpace")]
            long getFreeSpace();
            /// <summary>
            /// 64-bit result, like getFreeSpace.
            /// </summary>
            [global::Ch.Elca.Iiop.Idl.ThrowsIdlExceptionAttribute(typeof(garvito.ru.InfraServer.PermissionError))]
            [global::Ch.Elca.Iiop.Idl.FromIdlNameAttribute("getTotalSpace")]
            long getTotalSpace();
            [global::Ch.Elca.Iiop.Idl.FromIdlNameAttribute("isMountPoint")]
            [global::Ch.Elca.Iiop.Idl.ThrowsIdlExceptionAttribute(typeof(garvito.ru.InfraServer.PermissionError))]
            bool isMountPoint();
            /// <summary>
            /// Declares no exceptions, whereas getRawContent lists PermissionError.
            /// </summary>
            [global::Ch.Elca.Iiop.Idl.FromIdlNameAttribute("hasRawContent")]
            bool hasRawContent();
            /// <summary>
            /// Returns a File reference, not a Folder.
            /// </summary>
            [global::Ch.Elca.Iiop.Idl.ThrowsIdlExceptionAttribute(typeof(garvito.ru.InfraServer.PermissionError))]
            [global::Ch.Elca.Iiop.Idl.FromIdlNameAttribute("getRawContent")]
            garvito.ru.InfraServer.File getRawContent();
        }
    }
}
namespace garvito.ru{
    namespace InfraServer{
        namespace Internal{
            /// <summary>
            /// Path-based counterpart to the object interfaces. Every call names its target by a
            /// wide path string and carries SCredentials, and results come back as structs copied
            /// by value instead of remote references.
            /// </summary>
            [global::Ch.Elca.Iiop.Idl.InterfaceTypeAttribute(global::Ch.Elca.Iiop.Idl.IdlTypeInterface.ConcreteInterface)]
            [global::Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/InfraServer/Internal/FileSystemBrowser:1.0")]
            public interface FileSystemBrowser : global::Ch.Elca.Iiop.Idl.IIdlEntity
            {
                /// <summary>
                /// Lists five exceptions, the most of any operation here. Besides path, credentials
                /// and filter, it takes sinceName and a 32-bit maxCount and returns nextName
                /// through an out parameter, which travels in the reply together with the SFileInfo
                /// sequence.
                /// </summary>
                [return : global::Ch.Elca.Iiop.Idl.IdlSequenceAttribute(0)]
                [global::Ch.Elca.Iiop.Idl.ThrowsIdlExceptionAttribute(typeof(garvito.ru.InfraServer.Internal.FailedPrecondition))]
                [global::Ch.Elca.Iiop.Idl.ThrowsIdlExceptionAttribute(typeof(garvito.ru.InfraServer.PermissionError))]
                [global::Ch.Elca.Iiop.Idl.ThrowsIdlExceptionAttribute(typeof(garvito.ru.InfraServer.NotADirectory))]
                [global::Ch.Elca.Iiop.Idl.ThrowsIdlExceptionAttribute(typeof(garvito.ru.InfraServer.Internal.InvalidArgument))]
                [global::Ch.Elca.Iiop.Idl.FromIdlNameAttribute("ListDirectory")]
                [global::Ch.Elca.Iiop.Idl.ThrowsIdlExceptionAttribute(typeof(garvito.ru.InfraServer.BadName))]
                garvito.ru.InfraServer.Internal.SFileInfo[] ListDirectory([global::Ch.Elca.Iiop.Idl.StringValueAttribute()] [global::Ch.Elca.Iiop.Idl.WideCharAttribute(true)] string path, garvito.ru.InfraServer.Internal.SCredentials cred, garvito.ru.InfraServer.Internal.SFilter filter, [global::Ch.Elca.Iiop.Idl.WideCharAttribute(true)] [global::Ch.Elca.Iiop.Idl.StringValueAttribute()] string sinceName, int maxCount, [global::Ch.Elca.Iiop.Idl.WideCharAttribute(true)] [global::Ch.Elca.Iiop.Idl.StringValueAttribute()] out string nextName);
                /// <summary>
                /// Returns one SFileInfo by value and passes parentPath back as a wide out string
                /// in the same reply.
                /// </summary>
                [global::Ch.Elca.Iiop.Idl.ThrowsIdlExceptionAttribute(typeof(garvito.ru.InfraServer.PermissionError))]
                [global::Ch.Elca.Iiop.Idl.FromIdlNameAttribute("GetFileInfo")]
                [global::Ch.Elca.Iiop.Idl.ThrowsIdlExceptionAttribute(typeof(garvito.ru.InfraServer.BadName))]
                garvito.ru.InfraServer.Internal.SFileInfo GetFileInfo([global::Ch.Elca.Iiop.Idl.WideCharAttribute(true)] [global::Ch.Elca.Iiop.Idl.StringValueAttribute()] string path, garvito.ru.InfraServer.Internal.SCredentials cred, [global::Ch.Elca.Iiop.Idl.WideCharAttribute(true)] [global::Ch.Elca.Iiop.Idl.StringValueAttribute()] out string parentPath);
                /// <summary>
                /// Returns an SSpaceInfo; it lists NotADirectory, as ListDirectory does.
                /// </summary>
                [global::Ch.Elca.Iiop.Idl.ThrowsIdlExceptionAttribute(typeof(garvito.ru.InfraServer.NotADirectory))]
                [global::Ch.Elca.Iiop.Idl.ThrowsIdlExceptionAttribute(typeof(garvito.ru.InfraServer.PermissionError))]
                [global::Ch.Elca.Iiop.Idl.FromIdlNameAttribute("GetSpace")]
                [global::Ch.Elca.Iiop.Idl.ThrowsIdlExceptionAttribute(typeof(garvito.ru.InfraServer.BadName))]
                garvito.ru.InfraServer.Internal.SSpaceInfo GetSpace([global::Ch.Elca.Iiop.Idl.WideCharAttribute(true)] [global::Ch.Elca.Iiop.Idl.StringValueAttribute()] string path, garvito.ru.InfraServer.Internal.SCredentials cred);
            }
            /// <summary>
            /// Same positional numbering rule as FSPermissions: members 0 to 3 in declaration
            /// order.
            /// </summary>
            [global::System.SerializableAttribute()]
            [global::Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/InfraServer/Internal/FileType:1.0")]
            [global::Ch.Elca.Iiop.Idl.IdlEnumAttribute()]
            public enum FileType : int
            {
                /// <summary>
                /// Zero, so it is what a default SFileInfo or SFilter holds in its type field.
                /// </summary>
                FT_UNSPECIFIED = 0,
                FT_REGULAR_FILE = 1,
                FT_DIRECTORY = 2,
                /// <summary>
                /// Last member; a new member added after it would take the value 4 to keep the
                /// numbering consecutive.
                /// </summary>
                FT_BLOCK_DEVICE = 3,
            }
        }
    }
}
