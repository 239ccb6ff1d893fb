/*
 * Pairs a face with its similarity score for one request and supplies the per-face filter,
 * metadata list and sort key that RequestTask.GetFaces uses. Every filter must pass, and the score
 * is added to the face's metadata only when asked for.
 */
using Drarerex.FaceService.Contract;
using Drarerex.FaceService.Contract.FaceMetadata;
using Drarerex.FaceService.Contract.Options;
using Drarerex.FaceService.Contract.RequestCriteria;
using Drarerex.FaceService.Utils;
using System;
using System.Linq;

namespace Drarerex.FaceService.Mock
{
    class SimilarFace
    {
        public Face Face { get; set; }
        public Similarity Similarity { get; set; }

        /// <summary>
        /// Null options or a null filter list match all faces; a similarity range is inclusive and
        /// a missing score passes any range, so Min 0.5 and Max 0.9 rejects 0.95 but accepts 0.9.
        /// </summary>
        public bool IsMatch(FaceFilterOptions filter)
        {
            if (filter == null || filter.Filters == null) return true;

            foreach (var f in filter.Filters)
            {
                if (f is FromCategories)
                {
                    if(!Face.IsMatch(f as FromCategories)) return false;
                }
                else if(f is SimilarityRange)
                {
                    var s = f as SimilarityRange;
                    if (Similarity != null && 
                        (Similarity.Value < s.Min || 
                        Similarity.Value > s.Max)) return false;
                }
                else
                {
                    throw new NotImplementedException();
                }
            }

            return true;
        }

        internal Metadata[] GetMetadataArray(MetadataTypes[] requiredMetadata)
        {
            if (Face == null) return null;

            var metadata = Face.GetMetadataArray(requiredMetadata);

            // The score is itself a Metadata item, joined with Union so that an equal entry
            // already in the list is not duplicated.
            if (requiredMetadata != null && Similarity != null &&  requiredMetadata.Contains(MetadataTypes.Similarity))
            {
                metadata = metadata.Union(new Metadata[] { Similarity }).ToArray();
            }

            return metadata;
        }

        /// <summary>
        /// Flags are tested in order, so Similarity wins when both flags are set; a missing score
        /// sorts as 0.0, and otherwise the key is the Protocol time, or null when absent.
        /// </summary>
        internal object GetOrderKey(FaceSortOptions sort)
        {
            if ((sort.Criteria & FaceSortCriteria.Similarity) == FaceSortCriteria.Similarity)
            {
                return Similarity == null ? 0.0 : Similarity.Value;
            }
            else if ((sort.Criteria & FaceSortCriteria.Camera) == FaceSortCriteria.Camera)
            {
                if (Face == null || Face.GetMetadata<Protocol>() == null)
                    return null;

                return Face.GetMetadata<Protocol>().Camera;
            }

            return Face == null || Face.GetMetadata<Protocol>() == null ? (DateTime?)null : Face.GetMetadata<Protocol>().Time;
        }
    }
}
