using System.Drawing;

namespace DRAREREX.System.Map.AxiomRenderFramework.Entities
{
    /// <summary>
    /// The sprite an entity is drawn with (see EntityWithBillboard): its image is shown at the given scale of the
    /// texture's size, standing on the entity's position and centred on it.
    /// </summary>
    internal class Billboard : SpriteBase
    {
        /// <summary>
        /// Bottom-centre: the billboard stands on its attach point.
        /// </summary>
        public static readonly PointF BILLBOARD_LOCATION_OFFSET = new PointF(-0.5f, 0f);

        public Billboard(MapScene scene, double scale) : base(scene)
        {
            Scale = scale;
            LocationOffset = BILLBOARD_LOCATION_OFFSET;
        }
    }
}
