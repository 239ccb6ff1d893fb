/*
 * Describes a map's background image: its name, source file name, image type, pixel size, byte
 * size, entity tag and owning map id, plus an optional loader that opens its data. A resource
 * named DefaultMap is special: its size and stream come from the IResourceManager service rather
 * than a loader, and only its name is read back when it is deserialized. GetObjectData writes the
 * values and the protected serialization constructor reads them under the same entry names, while
 * UpdateFromMeta refreshes them from image metadata. Equality and hashing use the map id, name,
 * source file name, type and size.
 */
using System;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization;
using Norvivio.Bl.Maps;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;
using DependencyInjector = DRAREREX.Framework.Utility.DependencyInjector;
using ImageType = DRAREREX.Framework.UI.Utility.ImageType;

namespace DRAREREX.BusinessLayer.Model.Map
{
    [Serializable]
    public class MapImageResource : SerializableObject, IMapImageResource
    {
        /// <summary>
        /// These entry keys are shared by GetObjectData and the serialization constructor; renaming
        /// one breaks reading data written under the old name.
        /// </summary>
        private const string ENTRY_NAME = "name";
        private const string ENTRY_TYPE = "type";
        /// <summary>
        /// Source file name on the server for debugging purposes
        /// </summary>
        private const string ENTRY_SOURCE_FILE_NAME = "filename";
        private const string ENTRY_SIZE = "size";
        private const string ENTRY_ETAG = "etag";
        private const string ENTRY_SIZE_BYTES = "size_bytes";
        private const string ENTRY_MAP_ID = "map_id";

        public const string DEFAULT_MAP_RESOURCE_NAME = "DefaultMap";

        /// <summary>
        /// Built on the first read of Default and reused afterwards.
        /// </summary>
        private static MapImageResource _default;

        public string Name { get; private set; }
        public Guid MapId { get; }

        private ImageType _type;
        public ImageType Type
        {
            get => _type;
            set => _type = value;
        }
        public string SourceFileName { get; set; }
        public Size Size { get; set; }
        /// <summary>
        /// Width and Height are derived from Size and have no storage of their own.
        /// </summary>
        public int Width => Size.Width;
        public int Height => Size.Height;
        public ulong SizeBytes { get; set; }


        private string _etag;
        /// <summary>
        /// Entity Tag - meta-information for optimistic concurrency control
        /// </summary>
        public string Etag
        {
            // A null tag reads as an empty string, so callers never see null.
            get { return _etag ?? string.Empty; }
            set { _etag = value; }
        }

        public static IMapImageResource Default
        {
            get
            {
                // The default resource takes its size from the resource manager. It has no source
                // file, no loader, Guid.Empty as map id, and IsDefault set so that Open reads it
                // from the resource manager.
                if (_default == null)
                {
                    var size = DependencyInjector.ServiceLocator.GetInstance<IResourceManager>()
                        .GetResourceSize(DEFAULT_MAP_RESOURCE_NAME);
                    _default = new MapImageResource(
                        DEFAULT_MAP_RESOURCE_NAME, null, size.Width, size.Height, null, Guid.Empty)
                        {IsDefault = true};
                }
                return _default;
            }
        }

        public bool IsDefault { get; private set; }

        public IMapImageResourceLoader Loader { get; set; }

        /// <summary>
        /// Defaults the image type to BMP.
        /// </summary>
        public MapImageResource(string name, string sourceFileName, int width, int height,
            IMapImageResourceLoader loader, Guid mapId) : this(name, sourceFileName, ImageType.BMP,
            width, height, loader, mapId)
        {
        }
        
        public MapImageResource(string name, string sourceFileName, ImageType type, int width, int height,
            IMapImageResourceLoader loader, Guid mapId)
        {
            Name = name;
            SourceFileName = sourceFileName;
            Type = type;
            Size = new Size(width, height);
            Loader = loader;
            MapId = mapId;
        }
        
        /// <summary>
        /// Leaves Size at 0x0 and SizeBytes at 0 until UpdateFromMeta or the setters fill them.
        /// </summary>
        public MapImageResource(string name, string sourceFileName, ImageType type, IMapImageResourceLoader loader,
            Guid mapId)
        {
            Name = name;
            SourceFileName = sourceFileName;
            Type = type;
            Loader = loader;
            MapId = mapId;
        }

        public MapImageResource(Guid mapId, MapImageMeta meta, string etag = "")
        {
            MapId = mapId;
            UpdateFromMeta(meta);
            Etag = etag;
        }

        protected MapImageResource(SerializationInfo info, StreamingContext context)
        {
            // A null info leaves every property at its default.
            if (info == null)
                return;

            Name = info.TryGetValue<string>(ENTRY_NAME);
            // For the default resource only the name is read; its size comes from Default and
            // MapId stays Guid.Empty.
            if (Name == DEFAULT_MAP_RESOURCE_NAME)
            {
                IsDefault = true;
                Size = Default.Size;
                return;
            }

            SourceFileName = info.TryGetValue<string>(ENTRY_SOURCE_FILE_NAME);
            Type = info.TryGetValue<ImageType>(ENTRY_TYPE);
            Size = info.TryGetValue<Size>(ENTRY_SIZE);
            Etag = info.TryGetValue<string>(ENTRY_ETAG);
            SizeBytes = info.TryGetValue<ulong>(ENTRY_SIZE_BYTES);
            MapId = info.TryGetValue<Guid>(ENTRY_MAP_ID);
        }

        public void UpdateFromMeta(MapImageMeta meta)
        {
            Name = meta.Name;
            SourceFileName = meta.FileName;
            // The MIME type is upper-cased and parsed as an ImageType member name; if parsing
            // fails, the type falls back to BMP and an error is logged.
            if (Enum.TryParse<ImageType>(meta.MimeType.ToUpper(), out var type))
            {
                Type = type;
            }
            else
            {
                Type = ImageType.BMP;
                Log.Error("Couldn't specify the type of image");
            }

            // Metadata for the default resource keeps the locally known size and zero bytes
            // instead of the values in the metadata.
            if (Name != DEFAULT_MAP_RESOURCE_NAME)
            {
                IsDefault = false;
                Size = new Size((int)meta.Size.Width, (int)meta.Size.Height);
                SizeBytes = meta.SizeBytes;
            }
            else
            {
                IsDefault = true;
                Size = Default.Size;
                SizeBytes = 0;
            }
        }

        public Stream Open()
        {
            if (IsDefault)
            {
                var resource = DependencyInjector.ServiceLocator.GetInstance<IResourceManager>().GetResourceStream(Name);
                // Rewinds the stream so reading starts at the beginning; a missing resource
                // returns null.
                if (resource != null)
                    resource.Position = 0;
                return resource;
            }

            // A non-default resource needs a Loader; without one, Open throws.
            if (Loader == null)
                throw new InvalidOperationException("Cannon open map image resource. No loader is assigned.");

            return Loader.OpenResource(this);
        }

        /// <summary>
        /// Writes every entry, even for the default resource, although the reader uses only the
        /// name in that case.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue(ENTRY_NAME, Name);
            info.AddValue(ENTRY_SOURCE_FILE_NAME, SourceFileName);
            info.AddValue(ENTRY_TYPE, Type);
            info.AddValue(ENTRY_SIZE, Size, typeof(Size));
            info.AddValue(ENTRY_ETAG, Etag);
            info.AddValue(ENTRY_SIZE_BYTES, SizeBytes);
            info.AddValue(ENTRY_MAP_ID, MapId);
        }

        public override bool Equals(object obj)
        {
            if (!(obj is IMapImageResource resource))
                return false;

            // Etag, SizeBytes, IsDefault and Loader are not compared, so two resources that differ
            // only in those are equal.
            return resource.MapId == MapId && resource.Name == Name && resource.SourceFileName == SourceFileName
                && resource.Type == Type && resource.Size == Size;
        }

        public override int GetHashCode()
        {
            // Hashes, starting from seed 23, the same five members that Equals compares, so equal
            // resources give equal hashes.
            return 23.Hash(Name).Hash(MapId).Hash(SourceFileName).Hash(Type).Hash(Size);
        }
    }
}
