// Stand-in for Axiom.Math.Radian of the Axiom 3D engine: an angle in radians.
using System;

namespace Axiom.Math
{
    [Serializable]
    public struct Radian : IComparable<Radian>, IEquatable<Radian>
    {
        private readonly Real _value;

        public Radian(Real value)
        {
            _value = value;
        }

        public static implicit operator Radian(Real value) => new Radian(value);

        public static implicit operator Radian(double value) => new Radian(value);

        public static implicit operator Radian(float value) => new Radian(value);

        public static implicit operator Real(Radian value) => value._value;

        public static Radian operator +(Radian left, Radian right) => new Radian(left._value + right._value);

        public static Radian operator -(Radian left, Radian right) => new Radian(left._value - right._value);

        public static Radian operator -(Radian value) => new Radian(-value._value);

        public static Radian operator *(Radian left, Real right) => new Radian(left._value * right);

        public static Radian operator /(Radian left, Real right) => new Radian(left._value / right);

        public int CompareTo(Radian other) => _value.CompareTo(other._value);

        public bool Equals(Radian other) => _value.Equals(other._value);

        public override bool Equals(object obj) => obj is Radian other && Equals(other);

        public static bool operator ==(Radian left, Radian right) => left.Equals(right);

        public static bool operator !=(Radian left, Radian right) => !left.Equals(right);

        public override int GetHashCode() => _value.GetHashCode();

        public override string ToString() => _value.ToString();
    }
}
