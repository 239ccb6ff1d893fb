using System;
using System.Drawing;
using Axiom.Animating;
using Axiom.Math;
using DRAREREX.Framework.BaseUtils;

namespace DRAREREX.System.Map.AxiomRenderFramework.Animations
{
   /// <summary>
   /// Animates one side of the scene's projection rectangle (its X, Y, width or height).
   /// </summary>
   internal sealed class XkratorProjectionAnimableValue : AnimableValue
   {
      private readonly MapScene _scene;
      private readonly Func<RectangleF, float> _getValue;
      private readonly Func<RectangleF, float, RectangleF> _setValue;

      public XkratorProjectionAnimableValue(MapScene scene, Func<RectangleF, float> getValue, Func<RectangleF, float, RectangleF> setValue)
         : base(AnimableType.Float)
      {
         _scene = Guard.ArgumentNotNull(scene, nameof(scene));
         _getValue = getValue;
         _setValue = setValue;
         SetCurrentStateAsBaseValue();
         }

      public override void SetValue(Real val)
      {
         _scene.XkratorProjection = _setValue(_scene.XkratorProjection, (float)val);
         SetCurrentStateAsBaseValue();
         }

      public override void SetCurrentStateAsBaseValue()
      {
         SetAsBaseValue((Real)_getValue(_scene.XkratorProjection));
         }

      public override void ApplyDeltaValue(Real delta)
      {
         // The value is applied as absolute, like the other animable values here.
         SetValue(delta);
         }
      }
}
