using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;

namespace DRAREREX.System.Video.Contracts.Controls.CameraSelector
{
    /// <summary>
    /// Класс сравнения информации о устройствах записи.
    /// </summary>
    public class CameraInfoComparer : IComparer<ICameraInfo>
    {
        /// <summary>
        /// Ordering depends only on CameraIdentity.
        /// </summary>
        private readonly ComponentIdentityComparer _comparer = new ComponentIdentityComparer();

        /// <summary>
        /// Производит сравнение двух устройств.
        /// </summary>
        public int Compare(ICameraInfo x, ICameraInfo y)
        {
            // Camera names play no part, so two cameras with the same identity compare as 0. A
            // null x or y throws here.
            return _comparer.Compare(x.CameraIdentity, y.CameraIdentity);
        }
    }
}
