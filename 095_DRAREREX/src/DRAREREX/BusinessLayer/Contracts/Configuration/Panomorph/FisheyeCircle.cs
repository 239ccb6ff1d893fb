/*
 * A serializable value holding a fisheye image circle's center point and radius; Equals compares
 * through MathHelper.DoubleEqual and MathHelper.PointEqual rather than exact ==.
 */
using System;
using System.Drawing;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.Contracts.Configuration.Panomorph
{
    [Serializable]
    public struct FisheyeCircle: IEquatable<FisheyeCircle>
    {
        public PointF Center;
        public double Radius;

        public FisheyeCircle(PointF center, double radius)
        {
            Center = center;
            Radius = radius;
        }

        #region IEquatable Members
        public bool Equals(FisheyeCircle other)
        {
            return
                MathHelper.DoubleEqual(Radius, other.Radius) &&
                    MathHelper.PointEqual(Center, other.Center);
        }
        #endregion

        public override bool Equals(object obj)
        {
            // Null or a boxed value of any other type yields false; a boxed circle is unboxed and
            // compared field by field.
            if (obj is FisheyeCircle)
            {
                var rhs = (FisheyeCircle)obj;
                return Equals(rhs);
            }

            return false;
        }

        public override int GetHashCode()
        {
            // ReSharper disable once BaseObjectGetHashCodeCallInGetHashCode
            return base.GetHashCode();
        }
    }
}
