/*
 * Lets a numeric track set a map scene's top viewport position through SetMapTopViewportPosition.
 * The base value starts from the scene's current position and is reread from the scene after every
 * write, so it matches what the scene reports. Deltas are applied as absolute values.
 */
using Axiom.Animating;
using Axiom.Math;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.System.Map.Contracts;

namespace DRAREREX.System.Map.AxiomRenderFramework.Animations
{
   internal sealed class MapTopViewportPositionAnimableValue : AnimableValue
   {
      private readonly MapScene _mapScene;

      public MapTopViewportPositionAnimableValue(MapScene mapScene)
         : base(AnimableType.Float)
      {
         _mapScene = Guard.ArgumentNotNull(mapScene, "mapScene");
         SetAsBaseValue((Real)mapScene.MapTopViewportPosition);
         }

      public override void SetValue(Real val)
      {
         _mapScene.SetMapTopViewportPosition((float)val);
         SetCurrentStateAsBaseValue();
         }

      public override void SetCurrentStateAsBaseValue()
      {
         SetAsBaseValue((Real)_mapScene.MapTopViewportPosition);
         }

      public override void ApplyDeltaValue(Real delta)
      {
         SetValue(delta);
         }
      }
}
