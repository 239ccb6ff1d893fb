/*
 * Describes a map's image: the owning map's id, a name, the source file, the image type, the size
 * in pixels and in bytes, and an entity tag. Open returns the image stream. Loader is a settable
 * IMapImageResourceLoader, and UpdateFromMeta refreshes fields from a MapImageMeta.
 */
using Norvivio.Bl.Maps;
using DRAREREX.Framework.UI.Utility;
using System;
using System.Drawing;
using System.IO;

namespace DRAREREX.BusinessLayer.Contracts.Map
{
    /// <summary>
    /// Represet map image reference.
    /// Used in save command.
    /// </summary>
    public interface IMapImageResource
    {
        Guid MapId { get; }

        string Name { get; }

        string SourceFileName { get; set; }

        ImageType Type { get; }

        Size Size { get; set; }

        int Width { get; }

        int Height { get; }

        ulong SizeBytes { get; set; }

        string Etag { get; set; }

        IMapImageResourceLoader Loader { get; set; }

        bool IsDefault { get; }

        void UpdateFromMeta(MapImageMeta meta);
        
        Stream Open();
    }
}
