/*
 * Pairs each SubtitleInfo.Types.EMethod value with a localized label. The static constructor
 * builds Items from every enum value in declaration order. None, Hard and Soft build a new
 * instance on each access, and these instances equal the matching entries in Items because
 * equality and hashing use Method only. ItemsExceptNone relies on that value equality to filter
 * out None.
 */
using System.Linq;
using Norvivio.Bl.Mmexport;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.Contracts
{
    public sealed class OverlayMethod
    {
        static OverlayMethod()
        {
            // A value with no case in create becomes a null entry in Items.
            Items = ((SubtitleInfo.Types.EMethod[]) typeof(SubtitleInfo.Types.EMethod).GetEnumValues())
                .Cast<SubtitleInfo.Types.EMethod>()
                .Select(create)
                .ToArray();
        }

        public static OverlayMethod[] Items { get; }

        /// <summary>
        /// Builds a new array on each access. Except matches by Equals and GetHashCode, both keyed
        /// on Method, so the fresh None instance still removes the entry in Items; Except also
        /// drops duplicates.
        /// </summary>
        public static OverlayMethod[] ItemsExceptNone =>
            Items.Except(CollectionExtensions.Yield(None)).ToArray();

        /// <summary>
        /// Each of these three properties returns a new instance per access, so compare them with
        /// == or Equals, not ReferenceEquals.
        /// </summary>
        public static OverlayMethod None => create(SubtitleInfo.Types.EMethod.SmNone);

        public static OverlayMethod Hard => create(SubtitleInfo.Types.EMethod.SmHard);

        public static OverlayMethod Soft => create(SubtitleInfo.Types.EMethod.SmSoft);

        private static OverlayMethod create(SubtitleInfo.Types.EMethod method)
        {
            switch (method)
            {
                case SubtitleInfo.Types.EMethod.SmHard:
                    return new OverlayMethod(method, StringResources.ArchiveExport_TextOverlaySettings_OverlayMethodHard);
                case SubtitleInfo.Types.EMethod.SmSoft:
                    return new OverlayMethod(method, StringResources.ArchiveExport_TextOverlaySettings_OverlayMethodSoft);
                case SubtitleInfo.Types.EMethod.SmNone:
                    return new OverlayMethod(method, StringResources.ArchiveExport_TextOverlaySettings_OverlayMethodNone);
                default:
                    return null;
            }
        }

        private OverlayMethod(SubtitleInfo.Types.EMethod method, string text)
        {
            Method = method;
            Text = text;
        }
        
        public SubtitleInfo.Types.EMethod Method { get; }

        public string Text { get; }

        /// <summary>
        /// A null left side equals only a null right side, for == and != alike.
        /// </summary>
        public static bool operator ==(OverlayMethod first, OverlayMethod second)
        {
            if (ReferenceEquals(first, null)) return ReferenceEquals(second, null);
            return first.Equals(second);
        }

        public static bool operator !=(OverlayMethod first, OverlayMethod second)
        {
            // Mirrors ==: a null left side differs from any non-null right side.
            if (ReferenceEquals(first, null)) return !ReferenceEquals(second, null);
            return !first.Equals(second);
        }

        public override bool Equals(object obj)
        {
            var other = obj as OverlayMethod;
            if (ReferenceEquals(other, null)) return false;
            return equals(other);
        }

        public override int GetHashCode()
        {
            // Hashes Method alone, matching equals.
            return HashCodeUtility.GetHashForObjects(Method);
        }

        public override string ToString()
        {
            // Returns the localized label, so anything that formats the object displays that
            // label.
            return Text;
        }

        private bool equals(OverlayMethod other)
        {
            // Method alone decides equality; Text is ignored.
            return other.Method == Method;
        }
    }
}
