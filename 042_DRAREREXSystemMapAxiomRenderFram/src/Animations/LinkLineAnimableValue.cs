/*
 * Exposes a link line's moving light position to the Axiom animation system as a two-component
 * animable value. The base value is read from the line as a Vector2, and each value the animation
 * writes is cut to whole pixel coordinates and stored back on the line.
 */
using Axiom.Animating;
using DRAREREX.Framework.BaseUtils;
using Axiom.Math;
using DRAREREX.System.Map.Contracts;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Map.AxiomRenderFramework.Animations
{
    public sealed class LinkLineAnimableValue : AnimableValue
    {
        readonly DRAREREX.System.Map.Contracts.ILinkLine _linkLine;

        public LinkLineAnimableValue(DRAREREX.System.Map.Contracts.ILinkLine linkLine)
        : base(AnimableType.Vector2)
        {
            _linkLine = Guard.ArgumentNotNull(linkLine, "linkLine");

            SetAsBaseValue(_linkLine.MovingLightPosition.ToVector2());
        }

        public override void SetValue(Vector2 value)
        {
            // The (int) casts truncate toward zero, so a value of (3.7, -2.5) moves the light to
            // (3, -2).
            _linkLine.MovingLightPosition = new global::System.Drawing.Point((int)value.x, (int)value.y);
        }

        public override void SetCurrentStateAsBaseValue()
        {
            SetAsBaseValue(_linkLine.MovingLightPosition.ToVector2());
        }
        public override void ApplyDeltaValue(Vector2 delta)
        {
            SetValue(delta);
        }
    }
}
