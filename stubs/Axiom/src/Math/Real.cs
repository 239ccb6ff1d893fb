// Stand-in for Axiom.Math.Real of the Axiom 3D engine: the engine's floating-point number, here a double.
using System;

namespace Axiom.Math
{
    [Serializable]
    public partial struct Real : IComparable<Real>, IEquatable<Real>
    {
        private readonly double _value;

        public Real(double value)
        {
            _value = value;
        }

        public static implicit operator Real(double value) => new Real(value);

        public static implicit operator Real(float value) => new Real(value);

        public static implicit operator Real(int value) => new Real(value);

        public static implicit operator double(Real value) => value._value;

        public static explicit operator float(Real value) => (float)value._value;

        public static Real operator +(Real left, Real right) => new Real(left._value + right._value);

        public static Real operator -(Real left, Real right) => new Real(left._value - right._value);

        public static Real operator -(Real value) => new Real(-value._value);

        public static Real operator *(Real left, Real right) => new Real(left._value * right._value);

        public static Real operator /(Real left, Real right) => new Real(left._value / right._value);

        public int CompareTo(Real other) => _value.CompareTo(other._value);

        public bool Equals(Real other) => _value.Equals(other._value);

        public override bool Equals(object obj) => obj is Real other && Equals(other);

        public override int GetHashCode() => _value.GetHashCode();

        public override string ToString() => _value.ToString(System.Globalization.CultureInfo.InvariantCulture);
    }
}
