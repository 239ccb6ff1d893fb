/*
 * Mimetype helpers: a prefix test for video sources, and a lookup that maps scene description
 * mimetypes to VmdaSourceType.
 */
using System.Collections.Generic;
using Norvivio.Bl.Domain;

namespace DRAREREX.BusinessLayer.Contracts.MediaSource
{
    public static class MimetypeExtensions
    {
        const string MIMETYPE_MASK = "application/mask";
        const string MIMETYPE_VMDA = "application/vmda";

        public static bool IsVideo(this StorageSource source)
        {
            // string.StartsWith(string) is case-sensitive, so "Video/mp4" does not match.
            return source.Mimetype.StartsWith("video/");
        }

        public static VmdaSourceType GetSourceType(this SceneDescription source)
        {
            // The dictionary uses the default case-sensitive comparer, so only exact mimetypes
            // match. Anything else, such as "application/VMDA", gives Unknown.
            return _mimetypes.TryGetValue(source.Mimetype, out var type)
                ? type
                : VmdaSourceType.Unknown;
        }

        private static readonly Dictionary<string, VmdaSourceType> _mimetypes = new Dictionary<string, VmdaSourceType>
        {
            { MIMETYPE_VMDA, VmdaSourceType.Vmda },
            { "application/humanBone", VmdaSourceType.HumanBone },
            { MIMETYPE_MASK, VmdaSourceType.Mask }
        };
    }
}
