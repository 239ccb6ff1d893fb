using System.Collections.Generic;

namespace DRAREREX.Framework.Utility
{
    public static partial class MathHelper
    {
        /// <summary>
        /// Compares doubles as DoubleEqual does (to the default digits), e.g. for CollectionHelper.CollectionEquals.
        /// </summary>
        public static readonly IEqualityComparer<double> DoubleComparer = new DoubleEqualityComparer();

        private sealed class DoubleEqualityComparer : IEqualityComparer<double>
        {
            public bool Equals(double x, double y) => x.DoubleEqual(y);

            // Values equal within the tolerance need one hash, so all share it.
            public int GetHashCode(double obj) => 0;
        }
    }
}
