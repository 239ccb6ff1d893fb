/*
 * Keeps a list of HSV range sets as a serializable criterion parameter and writes the whole list
 * under one entry. On deserialization it reads that list when it is present. Otherwise it builds a
 * single set from three separate hue, saturation and brightness entries, clamping each to its
 * allowed bounds (0–360 for hue, 0–1 for the other two) and logging a warning. Equality and
 * hashing combine the base values with the ordered list of sets.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace DRAREREX.System.MomentQuest.Model.Criterion.Parameters
{
    using global::System;
    using Framework.Utility;
    using Framework.BaseUtils.Logging;

    [Serializable]
    public class ColorRangeParameter : SerializableParameter
    {
        private const string ENTRY_HSV_LIST = "HsvRanges";
        private const string ENTRY_HUE_RANGE = "HueRange";
        private const string ENTRY_SATURATION_RANGE = "SaturationRange";
        private const string ENTRY_BRIGHTNESS_RANGE = "BrightnessRange";

        /// <summary>
        /// The initializer runs before either constructor body, so the legacy branch of the
        /// deserialization constructor has a list ready to add to.
        /// </summary>
        private List<HsvRangeSet> _hsvRanges = new List<HsvRangeSet>();

        public ColorRangeParameter()
        {
        }

        public ColorRangeParameter(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // The entries are scanned by hand because SerializationInfo.GetValue throws for a
            // missing name instead of reporting that it is absent.
            if (serializationInfoHasEntry(info, ENTRY_HSV_LIST))
            {
                _hsvRanges = (List<HsvRangeSet>)info.GetValue(ENTRY_HSV_LIST, typeof(List<HsvRangeSet>));
            }
            else
            {
                // backward compatibility
                ValueRange<float> hueRange = correctRange((ValueRange<float>)info.GetValue(ENTRY_HUE_RANGE, typeof(ValueRange<float>)), "hue", 0f, 360f);
                // Each of the three legacy entries must exist, because a missing one makes
                // GetValue throw and deserialization fails.
                ValueRange<float> saturationRange = correctRange((ValueRange<float>)info.GetValue(ENTRY_SATURATION_RANGE, typeof(ValueRange<float>)), "saturation", 0f, 1f);
                ValueRange<float> brightnessRange = correctRange((ValueRange<float>)info.GetValue(ENTRY_BRIGHTNESS_RANGE, typeof(ValueRange<float>)), "brightness", 0f, 1f);

                // Legacy data always yields exactly one set.
                _hsvRanges.Add(new HsvRangeSet(hueRange, saturationRange, brightnessRange));
            }
        }

        /// <summary>
        /// Returns the live list, so callers can add or remove sets in place without raising any
        /// change notification.
        /// </summary>
        public List<HsvRangeSet> HsvRanges => _hsvRanges;

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            // Only the list entry is written, so saving an object restored from legacy entries
            // stores it in the list format from then on.
            info.AddValue(ENTRY_HSV_LIST, _hsvRanges);
        }

        public override string ToString()
        {
            // Sets are numbered from 0 in list order, and an empty list produces an empty string.
            return string.Join(", ", _hsvRanges.Select((r, i) =>
                $"[Set {i}] Hue {r.HueRange.Begin}–{r.HueRange.End}, Sat {r.SaturationRange.Begin}–{r.SaturationRange.End}, Bright {r.BrightnessRange.Begin}–{r.BrightnessRange.End}"));
        }

        public override bool Equals(object obj)
        {
            if (!(obj is ColorRangeParameter other) || !base.Equals(obj))
                return false;

            // Order matters: the same sets in a different order compare unequal. Each pair is
            // compared with HsvRangeSet's own Equals.
            return _hsvRanges.SequenceEqual(other._hsvRanges);
        }

        public override int GetHashCode()
        {
            return HashCodeUtility.GetHashForObjects(base.GetHashCode(), _hsvRanges);
        }

        #region Private Methods

        private bool serializationInfoHasEntry(SerializationInfo info, string name)
        {
            SerializationInfoEnumerator enumerator = info.GetEnumerator();

            while (enumerator.MoveNext())
            {
                if (enumerator.Current.Name == name)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Example: a hue range of -10 to 400 with bounds 0 and 360 becomes 0 to 360, with its
        /// allowed bounds reset to 0 and 360. A range already inside matching bounds is returned as
        /// the same value.
        /// </summary>
        private ValueRange<float> correctRange(ValueRange<float> range, string label, float minAllowed, float maxAllowed)
        {
            if (minAllowed > maxAllowed)
            {
                throw new InvalidOperationException("MinAllowed value cannot be greater than maxAllowed.");
            }

            // A mismatch in the stored allowed bounds alone is enough to rebuild the range, even
            // when Begin and End are already inside them.
            if (range.MinAllowedValue != minAllowed ||
                range.MaxAllowedValue != maxAllowed ||
                range.Begin < minAllowed ||
                range.End > maxAllowed)
            {
                Log.Warn("Value range for " + label + " corrected.");

                float validBegin = Math.Max(range.Begin, minAllowed);
                float validEnd = Math.Min(range.End, maxAllowed);

                return new ValueRange<float>(validBegin, validEnd, minAllowed, maxAllowed);
            }
            return range;
        }

        #endregion
    }
}
