/*
 * Base for the status board comparers. It turns the ascending flag into a sign and, through
 * BaseCompare, gives subclasses one rule for null and disabled items before their own key is
 * compared.
 */
using System.Collections.Generic;
using DRAREREX.Framework.UI.Contracts.GraphicControls.DeviceInfo;

namespace DRAREREX.System.Video.Controllers.Monitor.BoardController.StatusBoard.Comparer
{
    internal abstract class BaseComparer<T> : IComparer<T> where T : IStatusInfoObject
    {
        /// <summary>
        /// Holds 1 or -1; multiplying a comparison result by it gives descending order.
        /// </summary>
        protected readonly int IsAscendingOrder;

        public abstract int Compare(T first, T second);

        protected abstract int DefaultCompare(T first, T second);

        protected BaseComparer(bool isAscendingOrder)
        {
            IsAscendingOrder = isAscendingOrder ? 1 : -1;
        }

        /// <summary>
        /// Check objects for null and disabled state; 
        /// </summary>
        protected int? BaseCompare(T first, T second)
        {
            if (first == null && second == null)
            {
                return 0;
            }

            if (first != null && second != null && first.Disabled && second.Disabled)
            {
                return DefaultCompare(first, second);
            }

            // Null or disabled items go after usable ones whatever the direction, and a null first
            // with a disabled second also gives 1. Two disabled items were already ordered by
            // DefaultCompare above.
            if (first == null || first.Disabled)
            {
                return 1;
            }
            if (second == null || second.Disabled)
            {
                return -1;
            }

            return null; //no need for additional checks
        }
    }
}
