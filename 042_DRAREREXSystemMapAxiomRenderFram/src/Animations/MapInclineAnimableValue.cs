/*
 * Lets a numeric track set a map plane's incline directly. The base value starts at zero rather
 * than the plane's current incline, every write rereads the base value from the plane, and deltas
 * are applied as absolute values.
 */
using Axiom.Animating;
using Axiom.Math;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.System.Map.Contracts.Entities;

namespace DRAREREX.System.Map.AxiomRenderFramework.Animations
{
   internal sealed class MapInclineAnimableValue : AnimableValue
   {
      private readonly IMapPlane _mapPlane;

      public MapInclineAnimableValue(IMapPlane mapPlane)
         : base(AnimableType.Float)
      {
         _mapPlane = Guard.ArgumentNotNull(mapPlane, "mapPlane");
         SetAsBaseValue((Real)0);
         }

      public override void SetValue(Real val)
      {
         _mapPlane.Incline = (float)val;
         SetCurrentStateAsBaseValue();
         }

      public override void SetCurrentStateAsBaseValue()
      {
         SetAsBaseValue((Real)_mapPlane.Incline);
         }

      public override void ApplyDeltaValue(Real delta)
      {
         SetValue(delta);
         }
      }
}
