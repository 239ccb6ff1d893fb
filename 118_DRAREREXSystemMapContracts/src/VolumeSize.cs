/*
 * Mutable value type of three doubles, width, height and depth, compared by exact component
 * equality; the hash uses the same three values, so equal sizes hash alike.
 */
using System.Globalization;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Map.Contracts
{
    public struct VolumeSize
    {
        public double Width;
        public double Height;
        public double Depth;

        #region Constructors

        public VolumeSize(double width, double height, double depth)
        {
            Width = width;
            Height = height;
            Depth = depth;
        }

        #endregion

        #region Public methods

        public static bool operator ==(VolumeSize left, VolumeSize right)
        {
            // Exact double comparison, so a NaN component makes a size unequal even to itself.
            return left.Width == right.Width && left.Height == right.Height && left.Depth == right.Depth;
        }

        public static bool operator !=(VolumeSize left, VolumeSize right)
        {
            // The exact negation of ==, so the two operators never disagree, NaN included.
            return left.Width != right.Width || left.Height != right.Height || left.Depth != right.Depth;
        }

        public override string ToString()
        {
            // Invariant culture fixes the decimal point, giving "VolumeSize(1.5, 2, 3)" in any
            // locale.
            return string.Format(CultureInfo.InvariantCulture, "VolumeSize({0}, {1}, {2})", Width, Height, Depth);
        }

        public override int GetHashCode()
        {
            return HashCodeUtility.GetHashForObjects(new object[] { Width, Height, Depth });
        }

        public override bool Equals(object obj)
        {
            // The type test rejects null and other types before the unboxing cast.
            return (obj is VolumeSize) && (this == (VolumeSize)obj);
        }

        #endregion
    }
}
