using System;

namespace Norvivio.Bl.Primitive
{
    /// <summary>
    /// Min and Max of the older DRAREREX.Framework.Utility.HsvColor struct (072 src/HsvColor.cs), carried over for
    /// 133's older colour controls (Rules/HsvControl, BWControl). A null colour counts as the struct's default, all
    /// zero.
    /// </summary>
    public sealed partial class HsvColor
    {
        /// <summary>
        /// Each component is taken separately, so the result may match neither input.
        /// </summary>
        public static HsvColor Min(HsvColor color1, HsvColor color2)
        {
            color1 = color1 ?? new HsvColor();
            color2 = color2 ?? new HsvColor();
            return new HsvColor
            {
                Hue = Math.Min(color1.Hue, color2.Hue),
                Saturation = Math.Min(color1.Saturation, color2.Saturation),
                Value = Math.Min(color1.Value, color2.Value)
            };
        }

        public static HsvColor Max(HsvColor color1, HsvColor color2)
        {
            color1 = color1 ?? new HsvColor();
            color2 = color2 ?? new HsvColor();
            return new HsvColor
            {
                Hue = Math.Max(color1.Hue, color2.Hue),
                Saturation = Math.Max(color1.Saturation, color2.Saturation),
                Value = Math.Max(color1.Value, color2.Value)
            };
        }
    }
}
