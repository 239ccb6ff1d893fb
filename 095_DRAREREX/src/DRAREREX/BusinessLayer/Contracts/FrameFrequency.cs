/*
 * Pairs each EFrameFrequency value with a display label: a localized text for the original rate
 * and literal fractions for the reduced rates. The static constructor builds Items once, in enum
 * declaration order. Equality and hashing use Frequency only, so a new instance from Create equals
 * the matching entry in Items.
 */
using System;
using System.Linq;
using Norvivio.Bl.Mmexport;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.Contracts
{
    public class FrameFrequency
    {
        static FrameFrequency()
        {
            // Items are not sorted, and a value with no case in Create becomes a null entry here.
            Items = ((EFrameFrequency[])Enum.GetValues(typeof(EFrameFrequency)))
                .Cast<EFrameFrequency>()
                .Select(Create)
                .ToArray();
        }

        public static FrameFrequency[] Items { get; }

        /// <summary>
        /// Each call returns a new instance, which equals the Items entry for the same value.
        /// </summary>
        public static FrameFrequency Create(EFrameFrequency frequency)
        {
            switch (frequency)
            {
                case EFrameFrequency.FfOriginal: return new FrameFrequency(frequency, StringResources.ExportSettingsEditor_FrameRate_Original);
                // The fraction labels are fixed strings and are not localized.
                case EFrameFrequency.FfHalf: return new FrameFrequency(frequency, "1/2");
                case EFrameFrequency.FfQuarter: return new FrameFrequency(frequency, "1/4");
                case EFrameFrequency.FfOctant: return new FrameFrequency(frequency, "1/8");
            }

            return null;
        }

        private FrameFrequency(EFrameFrequency format, string text)
        {
            Frequency = format;
            Text = text;
        }

        public EFrameFrequency Frequency { get; }

        public string Text { get; }

        /// <summary>
        /// Two nulls are equal; a null and a non-null value differ.
        /// </summary>
        public static bool operator ==(FrameFrequency left, FrameFrequency right)
        {
            if (ReferenceEquals(left, null)) return ReferenceEquals(right, null);
            return left.Equals(right);
        }

        /// <summary>
        /// Mirrors ==: a null left side differs from any non-null right side.
        /// </summary>
        public static bool operator !=(FrameFrequency left, FrameFrequency right)
        {
            if (ReferenceEquals(left, null)) return !ReferenceEquals(right, null);
            return !left.Equals(right);
        }

        public override bool Equals(object obj)
        {
            var other = obj as FrameFrequency;
            if (ReferenceEquals(other, null)) return false;
            return equals(other);
        }

        public override int GetHashCode()
        {
            // Hashes Frequency alone, matching equals.
            return HashCodeUtility.GetHashForObjects(Frequency);
        }

        public override string ToString()
        {
            // Returns the label, so anything that formats the object displays that label.
            return Text;
        }

        private bool equals(FrameFrequency other)
        {
            return other.Frequency == Frequency;
        }
    }
}
