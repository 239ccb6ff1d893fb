/*
 * A filter made of a text prompt and a similarity threshold. Equality and hashing both use just
 * these two fields, so equal instances hash alike.
 */
using System;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.Contracts.SystemEvents.AsyncProcessor
{
    public struct BlipQueryParams : IQueryParam<BlipQueryParams>, IEquatable<BlipQueryParams>
    {
        public string Prompt { get; set; }

        /// <summary>
        /// Least similarity in percent; the history divides it by 100 for the server's score.
        /// </summary>
        public int Similarity { get; set; }

        public override string ToString()
        {
            return $"Prompt - {Prompt}, Similarity - {Similarity}";
        }

        public override bool Equals(object obj)
        {
            return obj is BlipQueryParams && Equals((BlipQueryParams) obj);
        }

        public override int GetHashCode()
        {
            return HashCodeUtility.GetHashForObjects(Prompt, Similarity);
        }

        /// <summary>
        /// Prompt is compared with string ==, which is ordinal and case-sensitive, so "Car" and
        /// "car" are different filters.
        /// </summary>
        public bool Equals(BlipQueryParams other) => Prompt == other.Prompt && Similarity == other.Similarity;
    }
}
