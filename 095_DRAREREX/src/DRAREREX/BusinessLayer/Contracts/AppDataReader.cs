/*
 * Decodes a binary application-data frame from unmanaged memory into a list of objects, each a
 * class name plus a map of member names to values. Read copies the block into a reused 1 MiB
 * buffer. readSchema then parses the frame header and either builds a class and member schema or
 * takes one from a static cache keyed by schema name and id. readObject decodes each object
 * against that schema, using readValue and readString for the values. The cache is shared by every
 * instance, so a key frame read by one reader lets later frames with the same key skip the schema
 * bytes.
 */
#pragma block-scoped-namespace
namespace DRAREREX.BusinessLayer.Contracts
{
    using System.IO;
    using System.Text;
    using Framework.BaseUtils.Logging;
    using MonitorContainer;
    using MonitorContainer.AppData;
    using System.Collections.Generic;
    using DRAREREX.Framework.Utility;

    internal class AppDataReader : IAppDataReader
    {
        private static readonly ILogger Log = Framework.BaseUtils.Logging.Log.WithContext<AppDataReader>();
        /// <summary>
        /// Maps "name_id" schema keys to the parsed class table and the byte length of the schema
        /// block, so a frame whose schema is already cached can seek past that block instead of
        /// parsing it.
        /// </summary>
        private static readonly Dictionary<string, (int SchemaSize, Dictionary<uint, ClassInfo> ClassInfo)> _schemaCache = new Dictionary<string, (int, Dictionary<uint, ClassInfo> ClassInfo)>();

        /// <summary>
        /// Type tags as they appear in the stream; readSchema rejects any byte not listed here, and
        /// readValue decodes every tag except BinBuff, which readObject handles itself.
        /// </summary>
        private enum SchemaValueType
        {
            Int8 = 1,
            Int16 = 2,
            Int32 = 3,
            Int64 = 4,
            Double = 5,
            String = 6,
            WString = 7,
            Uint32 = 8,
            Uint64 = 9,
            BinBuff = 10
        }  

        private struct ClassInfo
        {
            public string Name;
            /// <summary>
            /// Member id to member name and type, used to name each value of an object and to check
            /// its type tag.
            /// </summary>
            public Dictionary<uint, ClassMemberInfo> Members;
        }

        private struct ClassMemberInfo
        {
            public string Name;
            public SchemaValueType Type;
        }

        public IReadOnlyCollection<AppDataObject> FrameObjects { get; private set; }
        public AppDataFrameType FrameType { get; private set; }

        /// <summary>
        /// Reused on every call; a block longer than 1,048,576 bytes makes Marshal.Copy throw, and
        /// the catch below logs it and leaves the frame empty.
        /// </summary>
        private readonly byte[] _buffer = new byte[1024 * 1024]; // It is maximum read buffer size

        public void Read(SAppDataRenderingResults appData)
        {
            var frameObjects = new List<AppDataObject>();
            // Kept only when the input is empty; otherwise readSchema overwrites it through its
            // out parameter.
            var frameType = AppDataFrameType.KeyFrame;

            if (appData.Length > 0)
            {
                try
                {
                    System.Runtime.InteropServices.Marshal.Copy(appData.DataPtr, _buffer, 0, appData.Length);
                    using (var reader = new BinaryReader(new MemoryStream(_buffer, 0, appData.Length), Encoding.UTF8))
                    {
                        var classes = readSchema(reader, out frameType, out var schemaName);
                        // The table is null when a differential frame arrives before a key frame
                        // has cached its schema; that frame yields no objects, but FrameType is
                        // still set.
                        if (classes?.Count > 0)
                        {
                            var objectsCount = reader.ReadUInt16();
                            for (ushort i = 0; i < objectsCount; ++i)
                            {
                                frameObjects.Add(readObject(reader, schemaName, classes));
                            }
                        }
                    }
                }
                catch (System.Exception e)
                {
                    // Failures are logged, not rethrown; objects decoded before the failure stay
                    // in the list.
                    Log.Error(e, "Read");
                }
            }
            // Both properties are replaced on every call, so they describe only the most recent
            // frame.
            FrameType = frameType;
            FrameObjects = frameObjects;
        }

        /// <summary>
        /// The UInt16 prefix counts bytes, not characters, so a string holds at most 65535 bytes;
        /// for WString (UTF-16), "ab" has length 4.
        /// </summary>
        private string readString(BinaryReader reader, Encoding encoding)
        {
            var length = reader.ReadUInt16();
            return encoding.GetString(reader.ReadBytes(length));
        }

        private object readValue(BinaryReader reader, SchemaValueType type)
        {
            object result;
            switch (type)
            {
                case SchemaValueType.Int8:
                    result = reader.ReadSByte();
                    break;
                case SchemaValueType.Int16:
                    result = reader.ReadInt16();
                    break;
                case SchemaValueType.Int32:
                    result = reader.ReadInt32();
                    break;
                case SchemaValueType.Int64:
                    result = reader.ReadInt64();
                    break;
                case SchemaValueType.Double:
                    result = reader.ReadDouble();
                    break;
                case SchemaValueType.String:
                    result = readString(reader, Encoding.UTF8);
                    break;
                case SchemaValueType.WString:
                    result = readString(reader, Encoding.Unicode);
                    break;
                case SchemaValueType.Uint32:
                    result = reader.ReadUInt32();
                    break;
                case SchemaValueType.Uint64:
                    result = reader.ReadUInt64();
                    break;
                // BinBuff also lands here, so readObject must read buffers itself rather than
                // route them through this method.
                default:
                    throw new System.Exception($"Unknown data type '{(int)type}'");
            }
            return result;
        }

        /// <summary>
        /// Header layout: a UInt16, a signed byte that marks a key frame when non-zero, a
        /// length-prefixed UTF-8 name and a UInt64 id; name and id form the cache key, e.g. "cars"
        /// and 7 give "cars_7".
        /// </summary>
        private Dictionary<uint, ClassInfo> readSchema(BinaryReader reader, out AppDataFrameType frameType, out string schemaName)
        {
            var length = reader.ReadUInt16();
            frameType = reader.ReadSByte() != 0
                ? AppDataFrameType.KeyFrame
                : AppDataFrameType.Differential;
            schemaName = readString(reader, Encoding.UTF8);
            var schemaId = reader.ReadUInt64();
            schemaName = $"{schemaName}_{schemaId}";

            // A schema is parsed only for a key frame with an unknown key. A cached key is skipped
            // even on a key frame. An unknown key on a differential frame leaves schema at its
            // default: a null table and size 0.
            if (!_schemaCache.TryGetValue(schemaName, out var schema) && frameType == AppDataFrameType.KeyFrame)
            {
                schema.ClassInfo = new Dictionary<uint, ClassInfo>();

                schema.SchemaSize = 0;
                // Measured after the header, so SchemaSize covers just the class list that later
                // frames skip.
                var dataStart = reader.BaseStream.Position;

                var classesCount = reader.ReadUInt16();
                for (ushort i = 0; i < classesCount; ++i)
                {
                    ClassInfo classInfo;
                    var classId = reader.ReadUInt32();
                    classInfo.Name = readString(reader, Encoding.UTF8);
                    var membersCount = reader.ReadUInt16();
                    classInfo.Members = new Dictionary<uint, ClassMemberInfo>();
                    for (var j = 0; j < membersCount; ++j)
                    {
                        ClassMemberInfo memberInfo;
                        var memberId = reader.ReadUInt32();
                        memberInfo.Name = readString(reader, Encoding.UTF8);
                        int type = reader.ReadByte();
                        if (!System.Enum.IsDefined(typeof(SchemaValueType), type))
                            throw new System.Exception($"Unknown data type {type} of '{classInfo.Name}'.'{memberInfo.Name}' in schema '{schemaName}'");
                        memberInfo.Type = (SchemaValueType)type;
                        // Add throws on a duplicate member id, as does the class Add below on a
                        // duplicate class id; the cache entry is added only after the whole list
                        // parses, so a failed parse caches nothing.
                        classInfo.Members.Add(memberId, memberInfo);
                    }
                    schema.ClassInfo.Add(classId, classInfo);
                }

                schema.SchemaSize = (int)(reader.BaseStream.Position - dataStart);
                _schemaCache.Add(schemaName, schema);
            }
            else
            {
                // This relies on the schema block having the same byte length in every frame that
                // carries this key.
                reader.BaseStream.Seek(schema.SchemaSize, SeekOrigin.Current);
            }

            return schema.ClassInfo;
        }

        /// <summary>
        /// Object layout: a UInt32 object id and a UInt32 class id, then a UInt16 value count. Each
        /// value is a UInt32 member id, a type byte that must equal the schema's type for that
        /// member, and the value itself.
        /// </summary>
        private AppDataObject readObject(BinaryReader reader, string schemaName,  IReadOnlyDictionary<uint, ClassInfo> classes)
        {
            var result = new AppDataObject { Id = reader.ReadUInt32() };
            var classId = reader.ReadUInt32();
            if (!classes.TryGetValue(classId, out var classInfo))
                throw new System.Exception($"ClassId={classId} not found in scheme '{schemaName}'");
            result.ClassName = classInfo.Name;
            result.Values = new Dictionary<string, object>();
            var valuesCount = reader.ReadUInt16();
            for (var j = 0; j < valuesCount; ++j)
            {
                var memberId = reader.ReadUInt32();
                if (!classInfo.Members.TryGetValue(memberId, out var memberInfo))
                    throw new System.Exception($"MemberId={memberId} not found for class '{classInfo.Name}'");

                var type = (SchemaValueType)reader.ReadByte();
                if (type != memberInfo.Type)
                    throw new System.Exception($"Wrong data type {(int)type} (must be {(int)memberInfo.Type}) for member '{memberInfo.Name}' of class '{classInfo.Name}'");
                if (type == SchemaValueType.BinBuff)
                {
                    reader.ReadBytes(4);    // Skip binary data size
                    // The byte count comes from a member named "<name>_size" that must already
                    // have been read for this object; the four size bytes in the stream are
                    // skipped. If no such member exists, the indexer throws KeyNotFoundException,
                    // and a repeated member name throws on Add.
                    result.Values.Add(memberInfo.Name, reader.ReadBytes(System.Convert.ToInt32(result.Values[memberInfo.Name + "_size"])));
                }
                else
                    result.Values.Add(memberInfo.Name, readValue(reader, type));
            }
            return result;
        }
    }
}
