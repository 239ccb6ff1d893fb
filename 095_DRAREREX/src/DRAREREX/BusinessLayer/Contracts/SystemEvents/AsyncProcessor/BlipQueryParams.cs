using System;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.Contracts.SystemEvents.AsyncProcessor
{
    /// <summary>
    /// Filter by a free-text Prompt, with a Similarity threshold and a flag for ordering the
    /// results by similarity.
    /// </summary>
    public struct BlipQueryParams: IQueryParam<BlipQueryParams>, IEquatable<BlipQueryParams>
    {
        public string Prompt { get; set; }
        public int Similarity { get; set; }
        public bool SortBySimilarity { get; set; }

        public override string ToString()
        {
            return $"Prompt - {Prompt}, Similarity - {Similarity}, Sort - {SortBySimilarity}";
        }

        public bool Equals(BlipQueryParams other)
        {
            // Prompt is compared ordinally and case-sensitively, so "Car" and "car" are different
            // filters.
            return Prompt == other.Prompt && Similarity == other.Similarity && SortBySimilarity == other.SortBySimilarity;
        }

        public override bool Equals(object obj)
        {
            return obj is BlipQueryParams && Equals((BlipQueryParams) obj);
        }

        public override int GetHashCode()
        {
            // Hashes the same three fields that Equals compares.
            return HashCodeUtility.GetHashForObjects(this.Prompt, this.Similarity, this.SortBySimilarity);
        }
    }
}
