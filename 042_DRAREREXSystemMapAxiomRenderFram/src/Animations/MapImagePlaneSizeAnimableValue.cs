/*
 * Drives a map image plane's size from a Vector2 track by encoding a size as its width plus its
 * width-to-height ratio, so interpolation changes width and aspect ratio rather than width and
 * height. Each value written is decoded back to a size and passed to Resize; deltas are applied as
 * absolute values.
 */
using Axiom.Animating;
using Axiom.Math;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.System.Map.AxiomRenderFramework.Entities;

namespace DRAREREX.System.Map.AxiomRenderFramework.Animations
{
   internal sealed class MapImagePlaneSizeAnimableValue : AnimableValue
   {
      private readonly MapImagePlane _mapImagePlane;

      public MapImagePlaneSizeAnimableValue(MapImagePlane mapImagePlane)
         : base(AnimableType.Vector2)
      {
         _mapImagePlane = Guard.ArgumentNotNull(mapImagePlane, "mapImgePlane");
         SetAsBaseValue(convertRelativeSize(_mapImagePlane.Size));
         }

       public override void SetValue(Vector2 size)
       {
          var realSize = convertRelativeSize(size);
          _mapImagePlane.Resize(realSize);
       }

       public override void SetCurrentStateAsBaseValue()
      {
         SetAsBaseValue(convertRelativeSize(_mapImagePlane.Size));
         }

      public override void ApplyDeltaValue(Vector2 value)
      {
         SetValue(value);
         }

      /// <summary>
      /// Example: 400 by 200 becomes (400, 2), and the overload below turns (400, 2) back into 400
      /// by 200.
      /// </summary>
      private Vector2 convertRelativeSize(global::System.Drawing.SizeF size)
      {
         float relativeWidthKoefficient = size.Width/size.Height;
         return new Vector2(size.Width, relativeWidthKoefficient);
         }

      private global::System.Drawing.SizeF convertRelativeSize(Vector2 vector)
      {
         return new global::System.Drawing.SizeF((float)vector.x, (float)(vector.x/vector.y));
      }
   }
}
