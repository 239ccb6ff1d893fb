/*
 * Pairs each EQuality value with a localized label and a display order. The static constructor
 * builds Items once, sorted by that order rather than by enum order. Equality and hashing look
 * only at Quality, so two instances made for the same value are equal even though they are
 * different objects.
 */
using System.Linq;
using Norvivio.Bl.Mmexport;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.Contracts
{
    public class CodecQuality
    {
        /// <summary>
        /// Sort key used only to order Items; it is independent of the enum's numeric values.
        /// </summary>
        private readonly int _order;

        static CodecQuality()
        {
            // Every EQuality value needs a case in create, because a null result would make the
            // OrderBy key selector throw and type initialization would fail.
            Items = ((EQuality[]) typeof(EQuality).GetEnumValues())
                .Cast<EQuality>()
                .Select(create)
                .OrderBy(item => item._order)
                .ToArray();
        }

        public static CodecQuality[] Items { get; }
        
        private static CodecQuality create(EQuality quality)
        {
            switch (quality)
            {
                // CNormal gets order 0, so it leads Items, and the other seven follow in orders 1
                // to 7 regardless of where they sit in the enum.
                case EQuality.CNormal: return new CodecQuality(quality, StringResources.ExportSettingsEditor_CodecQuality_Default, 0);
                case EQuality.CBestQuality: return new CodecQuality(quality, StringResources.ExportSettingsEditor_CodecQuality_Lowest, 1);
                case EQuality.CFineQuality: return new CodecQuality(quality, StringResources.ExportSettingsEditor_CodecQuality_Low, 2);
                case EQuality.CGoodQuality: return new CodecQuality(quality, StringResources.ExportSettingsEditor_CodecQuality_Medium_Low, 3);
                case EQuality.CMedium: return new CodecQuality(quality, StringResources.ExportSettingsEditor_CodecQuality_Medium, 4);
                case EQuality.CSmallSize: return new CodecQuality(quality, StringResources.ExportSettingsEditor_CodecQuality_Medium_High, 5);
                case EQuality.CTinySize: return new CodecQuality(quality, StringResources.ExportSettingsEditor_CodecQuality_High, 6);
                case EQuality.CBestSize: return new CodecQuality(quality, StringResources.ExportSettingsEditor_CodecQuality_Highest, 7);
            }

            // Reached only for values that have no case above.
            return null;
        }

        private CodecQuality(EQuality quality, string text, int order)
        {
            Quality = quality;
            Text = text;
            _order = order;
        }

        public EQuality Quality { get; }

        public string Text { get; }

        /// <summary>
        /// A null left side equals only a null right side, so null == null is true.
        /// </summary>
        public static bool operator ==(CodecQuality left, CodecQuality right)
        {
            if (ReferenceEquals(left, null)) return ReferenceEquals(right, null);
            return left.Equals(right);
        }

        public static bool operator !=(CodecQuality left, CodecQuality right)
        {
            if (ReferenceEquals(left, null)) return !ReferenceEquals(right, null);
            // Mirrors ==: a null left side differs from any non-null right side.
            return !left.Equals(right);
        }

        public override bool Equals(object obj)
        {
            var other = obj as CodecQuality;
            if (ReferenceEquals(other, null)) return false;
            return equals(other);
        }

        /// <summary>
        /// Hashes Quality alone, matching equals, so equal instances share a hash in dictionaries
        /// and sets.
        /// </summary>
        public override int GetHashCode()
        {
            return HashCodeUtility.GetHashForObjects(Quality);
        }

        public override string ToString()
        {
            // Returns the localized label, so anything that formats the object displays that
            // label.
            return Text;
        }

        private bool equals(CodecQuality other)
        {
            return other.Quality == Quality;
        }
    }
}
