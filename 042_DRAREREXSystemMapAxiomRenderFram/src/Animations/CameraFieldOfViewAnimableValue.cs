/*
 * Lets an Axiom numeric track drive a camera's field of view by animating 1/tan(fov/2) instead of
 * the angle, converting back to radians on every write. After each write the base value is reread
 * from the camera, and deltas are applied as absolute values.
 */
using Axiom.Animating;
using Axiom.Core;
using Axiom.Math;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.System.Map.Contracts.Entities;

namespace DRAREREX.System.Map.AxiomRenderFramework.Animations
{
    using Utility = Axiom.Math.Utility;
   public sealed class CameraFieldOfViewAnimableValue : AnimableValue
   {
      private readonly Camera _camera;

      public CameraFieldOfViewAnimableValue(Camera camera)
         : base(AnimableType.Float)
      {
         _camera = Guard.ArgumentNotNull(camera, "camera");
         SetAsBaseValue(ConvertFovToAnimableValue(_camera.FieldOfView));
         }

      public override void SetValue(Real value)
      {
         _camera.FieldOfView = 2*Utility.ATan(1/value);
         SetCurrentStateAsBaseValue();
         }

      public override void SetCurrentStateAsBaseValue()
      {
         SetAsBaseValue(ConvertFovToAnimableValue(_camera.FieldOfView));
         }

      public override void ApplyDeltaValue(Real value)
      {
         SetValue(value);
         }

      public static Real ConvertFovToAnimableValue(Radian fov)
      {
         // Example: a 90° field of view gives 1/tan(45°) = 1, and 60° gives about 1.732. SetValue
         // reverses this with 2*atan(1/value).
         return 1/Utility.Tan(fov/2);
      }
   }
}
