// Stand-in for Axiom.Animating.AnimableValue and AnimableType of the Axiom 3D engine: a value (of a camera, a plane, a
// line) that a numeric animation track drives. Subclasses set the value they animate; the base keeps the base value.
using System;
using Axiom.Math;

namespace Axiom.Animating
{
    public enum AnimableType
    {
        Int,
        Float,
        Vector2,
        Vector3,
        Vector4,
        Quaternion,
        ColorEx
    }

    public abstract class AnimableValue
    {
        protected AnimableType type;
        protected Real floatBaseValue;
        protected Vector2 vector2BaseValue;

        protected AnimableValue(AnimableType type)
        {
            this.type = type;
        }

        public AnimableType Type => type;

        protected void SetAsBaseValue(Real value) => floatBaseValue = value;

        protected void SetAsBaseValue(Vector2 value) => vector2BaseValue = value;

        public abstract void SetCurrentStateAsBaseValue();

        public virtual void SetValue(Real value) => throw new NotSupportedException("Not a Float animable value.");

        public virtual void SetValue(Vector2 value) => throw new NotSupportedException("Not a Vector2 animable value.");

        public virtual void ApplyDeltaValue(Real value) => throw new NotSupportedException("Not a Float animable value.");

        public virtual void ApplyDeltaValue(Vector2 value) => throw new NotSupportedException("Not a Vector2 animable value.");
    }
}
