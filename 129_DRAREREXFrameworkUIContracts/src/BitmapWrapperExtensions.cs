/*
 * Treats a null wrapper the same as one whose IsEmpty is true.
 */
using System;

namespace DRAREREX.Framework.UI.Contracts
{
    public static class BitmapWrapperExtensions
    {
        public static Boolean IsNullOrEmpty(this IBitmapWrapper wrapper)
        {
            return wrapper == null || wrapper.IsEmpty;
        }
    }
}
