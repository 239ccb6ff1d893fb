using System;
using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.Contracts.SystemEvents.AsyncProcessor
{
    /// <summary>
    /// The filter conditions for face recognition
    /// </summary>
    public struct FaceQueryParams : IQueryParam<FaceQueryParams>, IEquatable<FaceQueryParams>
    {
        /// <summary>
        /// true is face type
        /// </summary>
        public bool IsFace { get; set; }

        /// <summary>
        /// Face Unique identifier
        /// </summary>
        public FaceId FaceId { get; set; }

        /// <summary>
        /// The face image
        /// </summary>
        public byte[] Image { get; set; }

        /// <summary>
        /// Sort
        /// </summary>
        public bool Sort { get; set; }

        /// <summary>
        /// Similarity (percentage threshold)
        /// </summary>
        public int Similarity { get; set; }

        /// <summary>
        /// Face Duration exposure into camera
        /// </summary>
        public TimeSpan ContactDuration { get; set; }

        /// <summary>
        /// Face Gender type
        /// </summary>
        public GenderType Gender { get; set; }

        /// <summary>
        /// range between Start and end values
        /// </summary>
        public ValueRange<int> AgeSpan { get; set; }

        /// <summary>
        /// Face Liveliness type
        /// </summary>
        public FaceLivelinessType Liveliness { get; set; }

        /// <summary>
        /// Face FacialHair type
        /// </summary>
        public int[] FacialHair { get; set; }

        /// <summary>
        /// Face Glasses type
        /// </summary>
        public int[] Glasses { get; set; }

        /// <summary>
        /// Face HairColor type
        /// </summary>
        public int[] HairColor { get; set; }

        /// <summary>
        /// Face HairType type
        /// </summary>
        public int[] HairType { get; set; }

        /// <summary>
        /// Face Headwear type
        /// </summary>
        public int[] Headwear { get; set; }

        /// <summary>
        /// Return the current value of the instance
        /// </summary>
        public override string ToString()
        {
            // A null AgeSpan logs both age bounds as 0, so a missing range and a 0..0 range look
            // the same here.
            return $"FaceId - {FaceId.Id}, FaceIdSource - {FaceId.HostName}, Sort - {Sort}, Similarity - {Similarity}, "
                   + $"ContactDuration - {ContactDuration}, Gender - {Gender}, AgeFrom - {AgeSpan?.Begin ?? 0}, AgeTo - {AgeSpan?.End ?? 0}, "
                   + $"FacialHair - {FacialHair}, "
                   + $"Glasses - {Glasses}, HairColor - {HairColor}, HairType - {HairType}, "
                   + $"Headwear - {Headwear},";
        }

        /// <summary>
        /// Tests if the instance is equal to other
        /// </summary>
        public bool Equals(FaceQueryParams other)
        {
            // Image is compared through CollectionEquals rather than ==. IsFace takes part in
            // equality but not in GetHashCode. Any field added to the hash must also be compared
            // here, so that equal instances keep equal hashes.
            return FaceId == other.FaceId &&
                   Image.CollectionEquals(other.Image)
                   && Sort == other.Sort
                   && Similarity == other.Similarity
                   && IsFace == other.IsFace
                   && ContactDuration == other.ContactDuration
                   && Gender == other.Gender
                   && AgeSpan == other.AgeSpan
                   && Liveliness == other.Liveliness
                   && FacialHair == other.FacialHair
                   && Glasses == other.Glasses
                   && HairColor == other.HairColor
                   && HairType == other.HairType
                   && Headwear == other.Headwear;
        }


        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        public override bool Equals(object obj)
        {
            // Null, other types and other query-param structs give false before the typed Equals
            // runs.
            return obj is FaceQueryParams && Equals((FaceQueryParams) obj);
        }

        /// <summary>
        /// Serves as a hash function for a particular type. 
        /// </summary>
        public override int GetHashCode()
        {
            // Only fields that Equals also compares may be hashed. Adding one that Equals ignores
            // would let equal filters hash apart.
            return HashCodeUtility.GetHashForObjects(FaceId, Image, Sort, Similarity, ContactDuration, Gender, AgeSpan,
                Liveliness, FacialHair, Glasses, HairColor, HairType, Headwear);
        }
    }
}
