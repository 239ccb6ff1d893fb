/*
 * Compound spring whose bounds and value are the smaller of its two children's.
 */
using System;

namespace DRAREREX.Framework.UI.Layouts.Springs
{
    public class MinSpring : CompoundSpring
    {
        public MinSpring(Spring spring1, Spring spring2) : base(spring1, spring2)
        {
        }

        protected override int Op(int a, int b)
        {
            return Math.Min(a, b);
        }

        /// <summary>
        /// Stores the size, then gives the same size to both children.
        /// </summary>
        protected override void SetNonClearValue(int size)
        {
            base.SetNonClearValue(size);
            Spring1.SetValue(size);
            Spring2.SetValue(size);
        }
    }
}
