/*
 * Decides whether a Face passes a request's criteria or a client's face filters, and derives a
 * similarity score, a time and chosen metadata from the face's own metadata. Each check treats an
 * absent criterion as a match, so IsMatch(Request) joins four checks with && and any criterion the
 * request lacks drops out. Filter options are tested in order and stop at the first one that
 * fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Drarerex.FaceService.Contract;
using Drarerex.FaceService.Contract.FaceMetadata;
using Drarerex.FaceService.Contract.RequestCriteria;

namespace Drarerex.FaceService.Utils
{
    public static class FaceExtention
    {
        public static T GetMetadata<T>(this Face value) where T: Metadata
        {
            return value.GetMetadata<T>();
        }

        public static T[] GetMetadataArray<T>(this Face value) where T : Metadata
        {
            return value.GetMetadataArray<T>();
        }

        public static bool InRange(this Face value, TimeRange range)
        {
            Protocol p = value.GetMetadata<Protocol>();

            // Both bounds are inclusive; once a range is given, a face without Protocol metadata
            // is rejected.
            return range == null || (p != null && p.Time >= range.From && p.Time <= range.To);
        }

        public static bool IsMatch(this Face value, Source source)
        {
            Protocol p = value.GetMetadata<Protocol>();

            // Camera names compare case-insensitively under the invariant culture; a missing or
            // empty camera list accepts every face.
            return source == null || source.Cameras == null
                || !source.Cameras.Any() 
                || (p != null && source.Cameras.Any(c => string.Equals(c, p.Camera, StringComparison.InvariantCultureIgnoreCase)));
        }

        public static bool IsMatch(this Face value, PhotoPattern facePattern, SimilarityThreshold similarity)
        {
            FacePhoto p = value.GetMetadata<FacePhoto>();

            // Score is (255 - |difference of the first bytes|) / 255; e.g. bytes 200 and 149 give
            // (255 - 51) / 255 = 0.8, which passes a threshold of 0.8. A threshold of zero or
            // less, or a missing or empty pattern image, accepts every face.
            return
                similarity == null || 
                similarity.Value <= 0 ||
                facePattern == null ||
                facePattern.Value == null ||
                facePattern.Value.Image == null ||
                facePattern.Value.Image.Length == 0 ||
                (p != null && p.Image != null && p.Image.Length > 0 &&
                 ((double) byte.MaxValue -
                  Math.Abs(p.Image[0] - facePattern.Value.Image[0]))/byte.MaxValue >= similarity.Value);
        }

        public static bool IsMatch(this Face value, FromCategories fromCategories)
        {
            IEnumerable<Guid> faceCategories = value.GetMetadataArray<Category>().Select(c => c.Uid);

            // Passes when the face shares at least one category Uid with the filter; an empty
            // filter list accepts every face.
            return fromCategories == null ||
                   !fromCategories.Categories.Any() || 
                   faceCategories.Intersect(fromCategories.Categories).Any();
        }

        public static bool IsMatch(this Face value, SimilarityRange similarityRange)
        {
            Similarity s = value.GetMetadata<Similarity>();

            // A face with no Similarity metadata passes; otherwise Min and Max are both inclusive.
            return s == null || (s.Value >= similarityRange.Min && s.Value <= similarityRange.Max);
        }

        public static bool IsMatch(this Face value, Request request)
        {
            // GetCriterion yields null for a criterion the request lacks, and each check accepts
            // null, so only supplied criteria constrain the face.
            return value.InRange(request.GetCriterion<TimeRange>()) &&
                value.IsMatch(request.GetCriterion<Source>()) &&
                value.IsMatch(request.GetCriterion<PhotoPattern>(), request.GetCriterion<SimilarityThreshold>()) &&
                value.IsMatch(request.GetCriterion<FromCategories>());
        }

        public static bool IsMatch(this Face value, Contract.Options.FaceFilterOptions filter)
        {
            if(filter == null || filter.Filters == null)
            {
                return true;
            }

            foreach (FaceFilter faceFilter in filter.Filters)
            {
                if(faceFilter is FromCategories)
                {
                    if(value.IsMatch(faceFilter as FromCategories))
                    {
                        continue;
                    }

                    return false;
                }

                if(faceFilter is SimilarityRange)
                {
                    if (value.IsMatch(faceFilter as SimilarityRange))
                    {
                        continue;
                    }

                    return false;
                }

                // Filter types other than these two throw, so a new FaceFilter subclass needs its
                // own branch here.
                throw new NotImplementedException();
            }

            return true;
        }

        public static double ComputeSimilarity(this Face value, PhotoPattern facePattern)
        {
            FacePhoto p = value.GetMetadata<FacePhoto>();

            if (facePattern != null &&
                facePattern.Value != null &&
                facePattern.Value.Image != null &&
                facePattern.Value.Image.Length > 0 &&
                p != null && p.Image != null && p.Image.Length > 0)
            {
                // Compares the byte five from the end of each image, or the first byte when an
                // image is shorter than five; a 10-byte image contributes index 5. The result lies
                // between 0 and 1.
                return ((double) byte.MaxValue -
                        Math.Abs(p.Image[p.Image.Length < 5 ? 0 : p.Image.Length - 5] - 
                                 facePattern.Value.Image[facePattern.Value.Image.Length < 5 ? 0 : facePattern.Value.Image.Length - 5])) / byte.MaxValue;
            } 
            else 
            {
                // A tiny positive value, not zero, is returned when either image is missing or
                // empty.
                return 0.0000001;
            }
        }

        public static Metadata[] GetMetadataArray(this Face value, MetadataTypes[] requiredMetadata)
        {
            string[] names = requiredMetadata != null
                                 ? requiredMetadata.Select(m => m.ToString()).ToArray()
                                 : new string[0];

            // Metadata is picked by matching its runtime type name to an enum member name, so a
            // null list yields an empty result.
            IEnumerable<Metadata> result = value.Metadata.Where(m => names.Contains(m.GetType().Name));

            if (requiredMetadata != null && requiredMetadata.Contains(MetadataTypes.FacePhotoWithoutImage))
            {
                if (value.GetMetadata<FacePhoto>() != null)
                {
                    // Adds a FacePhoto carrying only the stored photo's Uid, with its other
                    // properties left at their defaults.
                    result = result.Union(new[] {new FacePhoto() {Uid = value.GetMetadata<FacePhoto>().Uid}});
                }
            }

            return result.ToArray();
        }

        public static DateTime GetTime(this Face value)
        {
            Protocol p = value.GetMetadata<Protocol>();

            // Faces without Protocol metadata report DateTime.MinValue.
            return (p != null) ? p.Time : DateTime.MinValue;
        }
    }
}
