using DRAREREX.BusinessLayer.Contracts.Map;

namespace Norvivio.Bl.Maps
{
    /// <summary>
    /// The map message built from the client's map, as 038's MapCollection sends created and changed maps; the
    /// reverse of 038's Map(MapFull).
    /// </summary>
    public sealed partial class Map
    {
        public Map(IMap map) : this()
        {
            Name = map.Name ?? "";
            Type = map is IGeoMap ? EMapType.MapTypeGeo : EMapType.MapTypeRaster;
            Position = new Primitive.Point(map.Position);
            Zoom = map.Zoom;
            ProviderId = map.ProviderId ?? "";
            MapTypeId = map.MapTypeId ?? "";
            if (map.ImageResource != null)
                ImageMeta = new MapImageMeta(map.ImageResource);
            Position3D = point3d(map.RelativePosition);
            Size = point3d(map.Size);
            Angle = map.Angle;
            ParentId = map.ParentId ?? "";
            BaseGeoPosition = new Primitive.Point(map.BasePosition);
            Viewpoint = new Viewpoint { Center = point3d(map.CameraCenter), Orientation = point3d(map.CameraOrientation), Zoom = map.CameraZoom };
            IconScale = map.IconScale;
            Keywords = (map as IGeoMap)?.Keywords ?? "";
        }

        private static Primitive.Point3d point3d(Axiom.Math.Vector3 v) => new Primitive.Point3d { X = v.x, Y = v.y, Z = v.z };
    }

    /// <summary>
    /// The image meta built from the client's image resource; the reverse of its UpdateFromMeta.
    /// </summary>
    public sealed partial class MapImageMeta
    {
        public MapImageMeta(IMapImageResource resource) : this()
        {
            FileName = resource.SourceFileName ?? "";
            MimeType = resource.Type.ToString();
            Size = new Primitive.Size { Width = resource.Width, Height = resource.Height };
            Name = resource.Name ?? "";
            SizeBytes = resource.SizeBytes;
        }
    }
}
