/*
 * Wraps a two-dimensional bool grid indexed as [y, x]. Y_AXIS and X_AXIS are the dimension numbers
 * passed to GetLength.
 */
using System;

namespace DRAREREX.Framework.Utility.Geometry
{
    public struct Mask
    {
        public const int X_AXIS = 1;
        public const int Y_AXIS = 0;

        public bool[,] Data;

        public Mask(bool[,] maskData)
        {
            Data = maskData;
        }

        public override bool Equals(Object obj)
        {
            if (obj != null && obj is Mask)
            {
                Mask maskObj = (Mask) obj;
                // Arrays compare by reference here, so two masks are equal only when they share
                // one Data array, not merely equal contents.
                return Object.Equals(Data, maskObj.Data);
            }

            return false;
        }

        public override int GetHashCode()
        {
            return HashCodeUtility.Hash(HashCodeUtility.SEED, Data);
        }
    }
}
