namespace DRAREREX.Framework.Utility
{
    public static class ValueConstants
    {
        /// <summary>
        /// The 4:3 picture aspect ratio, width over height.
        /// </summary>
        public const float SUPP_ASPECT_RATIO_4_3 = 4f / 3;
    }
}
