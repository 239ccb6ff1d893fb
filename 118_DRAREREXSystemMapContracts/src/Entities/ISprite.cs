using System;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using Axiom.Math;

namespace DRAREREX.System.Map.Contracts.Entities
{
    /// <summary>
    /// Flat entity with a facing Normal and an UpVector.
    /// </summary>
    public interface ISprite : ISceneEntity
    {
        Vector3 Normal { get; }
        Vector3 UpVector { get; }

        /// <summary>
        /// Size of the sprite in units, i.e. the actual size of a sprite of scale 1.0. Scale of the sprite is the ratio of displayed size to size.
        /// </summary>
        global::System.Drawing.SizeF Size { get; }
        /// <summary>
        /// With Size 2 by 1 and Scale 1.5, the sprite shows as 3 by 1.5 units.
        /// </summary>
        double Scale { get; }
        float Width { get; }
        float Height { get; }

        /// <summary>
        /// Area used for hit tests and layout; the plane follows Normal.
        /// </summary>
        BoundingArea BoundingArea { get; }
        Plane Plane { get;  }

        event EventHandler SizeChanged;
    }

    
}
