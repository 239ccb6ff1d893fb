using System;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.MomentQuest.Model.Criterion.Parameters
{
    /// <summary>
    /// Not derived from SerializableParameter, so it raises no change notifications.
    /// </summary>
    [Serializable]
    public class HsvRangeSet
    {
        public ValueRange<float> HueRange
        {
            set;
            get;
        }

        public ValueRange<float> SaturationRange
        {
            set;
            get;
        }

        public ValueRange<float> BrightnessRange
        {
            set;
            get;
        }

        /// <summary>
        /// Max value of hue property
        /// </summary>
        public const float MAX_HUE = (float)360;

        /// <summary>
        /// Min value of hue property
        /// </summary>
        public const float MIN_HUE = (float)0;

        /// <summary>
        /// Max value of saturation property
        /// </summary>
        public const float MAX_SAT = (float)1;

        /// <summary>
        /// Min value of saturation property
        /// </summary>
        public const float MIN_SAT = (float)0;

        /// <summary>
        /// Max value of value property
        /// </summary>
        public const float MAX_VAL = (float)1;

        /// <summary>
        /// Min value of value property
        /// </summary>
        public const float MIN_VAL = (float)0;

        public HsvRangeSet()
        {
        }

        public HsvRangeSet(ValueRange<float> hue, ValueRange<float> sat, ValueRange<float> bright)
        {
            HueRange = hue;
            SaturationRange = sat;
            BrightnessRange = bright;
        }

        /// <summary>
        /// Each range is bounded by the limits below, for example hue 0..360 and saturation 0..1.
        /// </summary>
        public HsvRangeSet(float hueBegin, float hueEnd, float satBegin, float satEnd, float brightBegin, float brightEnd)
        {
            HueRange = new ValueRange<float>(hueBegin, hueEnd, MIN_HUE, MAX_HUE);
            SaturationRange = new ValueRange<float>(satBegin, satEnd, MIN_SAT, MAX_SAT);
            BrightnessRange = new ValueRange<float>(brightBegin, brightEnd, MIN_VAL, MAX_VAL);
        }

        /// <summary>
        /// Compares this <see cref="HsvRangeSet"/> with another one.
        /// Returns true if this set and the <paramref name="other"/> set intersect.
        /// </summary>
        public bool Intersects(HsvRangeSet other, bool isAchromatic)
        {
            var isHueAchromatic = isAchromatic;
            // When isAchromatic is true the hue is ignored and only saturation and brightness must
            // overlap.
            return (isHueAchromatic || HueRange.Intersects(other.HueRange)) &&
                   SaturationRange.Intersects(other.SaturationRange) &&
                   BrightnessRange.Intersects(other.BrightnessRange);
        }

        /// <summary>
        /// Compares this instance to another <see cref="HsvRangeSet"/>.
        /// Returns true if this instance is "covered" by the <paramref name="other"/> instance.
        /// For example, if hues of this instance are covered by hues of the <paramref name="other"/> instance,
        ///  saturations of this instance are covered by saturations of the <paramref name="other"/> instance,
        ///  and brightnesses of this instance are covered by brightnesses of the <paramref name="other"/> instance, then this instance is "covered".
        /// </summary>
		public bool IsCoveredBy(HsvRangeSet other, bool isAchromatic)
        {
            var isHueAchromatic = isAchromatic;
            // As in Intersects, an achromatic colour skips the hue check.
            return (isHueAchromatic || HueRange.IsCoveredBy(other.HueRange)) &&
                   SaturationRange.IsCoveredBy(other.SaturationRange) &&
                   BrightnessRange.IsCoveredBy(other.BrightnessRange);
        }

        #region Overrides

        public override bool Equals(object obj)
        {
            var other = obj as HsvRangeSet;

            // A set with a null range throws here instead of comparing unequal.
            return other != null &&
                   HueRange.Equals(other.HueRange) &&
                   SaturationRange.Equals(other.SaturationRange) &&
                   BrightnessRange.Equals(other.BrightnessRange);
        }

        public override int GetHashCode()
        {
            return HashCodeUtility.GetHashForObjects(HueRange, SaturationRange, BrightnessRange);
        }

        #endregion // /Overrides

    }
}
