/*
 * Describes a map image by name, source file, file type and pixel size, and carries it through
 * .NET serialization. When no type was set, the type is worked out lazily from the source file's
 * extension. The first read of Default creates a shared 1920 by 1080 resource with no file and no
 * loader. Deserializing a resource with the default name restores its flag and size from that
 * instance rather than from the stored entries. Equality and hashing use the same four values, so
 * the loader and the default flag never affect them.
 */
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;
using System;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization;

namespace DRAREREX.System.Map
{
    [Serializable]
    public class MapImageResource : SerializableObject, DRAREREX.BusinessLayer.Contracts.Map.IMapImageResource
    {
        /// <summary>
        /// Keys for the entries that GetObjectData writes and the serialization constructor reads
        /// back; both sides must use the same strings.
        /// </summary>
        private const string ENTRY_NAME = "name";
        private const string ENTRY_TYPE = "type";
        private const string ENTRY_SOURCE_FILE_NAME = "filename";
        private const string ENTRY_SIZE = "size";

        /// <summary>
        /// The serialization constructor compares the stored name against this value to restore
        /// IsDefault and the default size.
        /// </summary>
        public const string DEFAULT_MAP_RESOURCE_NAME = "DefaultMap";

        #region Fields
        private static MapImageResource _default;
        private string _type;
        #endregion

        #region Properties
        /// <summary>Название карты.</summary>
        public string Name { get; protected set; }

        /// <summary>Тип карты (расширение файла, без точки).</summary>
        public string Type
        {
            get
            {
                // Derives the type only when none is cached and a file name exists: "city.png"
                // gives the extension ".png" and then "png", which is kept in _type for later
                // reads. With no file name the getter returns null.
                if (String.IsNullOrEmpty(_type) && !String.IsNullOrEmpty(SourceFileName))
                {
                    _type = GetExtension(SourceFileName);
                }
                return _type;
            }
            set
            {
                _type = value;
            }
            
        }
        /// <summary>Имя файла.</summary>
        public string SourceFileName { get; set; }
        /// <summary>Размер картинки.</summary>
        public Size Size { get; set; }
        /// <summary>Ширина картинки.</summary>
        public int Width { get { return Size.Width; } }
        /// <summary>Высота картинки.</summary>
        public int Height { get { return Size.Height; } }
        
        public static DRAREREX.BusinessLayer.Contracts.Map.IMapImageResource Default
        {
            get
            {
                if (_default == null)
                {
                    Size size = new Size(1920, 1080);
                    // Built without a source file, so its Type stays null and the extension lookup
                    // is never reached.
                    _default = new MapImageResource(DEFAULT_MAP_RESOURCE_NAME, null, size.Width, size.Height, null);
                    _default.IsDefault = true;
                }
                return _default;
            }
        }

        public bool IsDefault
        {
            get;
            private set;
        }

        public IMapImageResourceLoader Loader { get; set; }

        #endregion

        #region Constructor/Destructor


        public MapImageResource(String name, String sourceFileName, int width, int height, IMapImageResourceLoader loader)
            : this(name, sourceFileName, null, width, height, loader)
        {
        }
        public MapImageResource(String name, String sourceFileName, String type, int width, int height, IMapImageResourceLoader loader)
        {
            Name = name;
            SourceFileName = sourceFileName;
            // Goes through the Type setter; a null type leaves the getter to derive it from
            // sourceFileName on first read.
            Type = type;
            Size = new Size(width, height);
            Loader = loader;
        }

        protected MapImageResource(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
            {
                return;
            }
            Name = info.TryGetValue<string>(ENTRY_NAME);
            // For the default name only the flag and Default's size are restored; the stored file
            // name and type entries are not read. Loader is never serialized, so it is null after
            // this constructor in every case.
            if (Name == DEFAULT_MAP_RESOURCE_NAME)
            {
                IsDefault = true;
                Size = Default.Size;
            }
            else
            {
                SourceFileName = info.TryGetValue<string>(ENTRY_SOURCE_FILE_NAME);
                Type = info.TryGetValue<string>(ENTRY_TYPE);
                Size = info.TryGetValue<Size>(ENTRY_SIZE);
            }
        }
        #endregion

        #region Override ISerializable
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue(ENTRY_NAME, Name);
            info.AddValue(ENTRY_SOURCE_FILE_NAME, SourceFileName);
            // Reads the Type getter, so a type that was never set is derived from SourceFileName
            // before it is written.
            info.AddValue(ENTRY_TYPE, Type);
            info.AddValue(ENTRY_SIZE, Size, typeof(Size));
        }
        #endregion

        #region Public Methods
        public static String GetExtension(String fileName)
        {
            FileInfo info = new FileInfo(fileName);
            string ext = info.Extension;
            if (String.IsNullOrEmpty(ext))
            {
                // A file name with no extension, such as "city", throws here; otherwise the
                // leading dot is cut from the extension.
                Guard.ThrowException<Exception>("Unable to load map image resource '" + fileName + "' - invalid extension.");
            }
            return ext.Substring(1);
        }
        #endregion

        #region Override object
        public override bool Equals(object obj)
        {
            if (obj == null || !(obj is IMapImageResource))
            {
                return false;
            }

            // Any IMapImageResource implementation can compare equal; IsDefault and Loader take no
            // part in the comparison.
            IMapImageResource other = obj as IMapImageResource;
            return 
                other.Name == Name 
                && other.SourceFileName == SourceFileName 
                && other.Type == Type 
                && other.Size == Size;
        }

        public override int GetHashCode()
        {
            // Hashes the same four values that Equals compares, so equal resources always get
            // equal hashes.
            return HashCodeUtility.Hash(HashCodeUtility.SEED, Name)
                .Hash(SourceFileName)
                .Hash(Type)
                .Hash(Size);
        }
        #endregion
    }
}
