/*
 * Serves as a cache key that identifies a fragment image by camera adapter, archive sources,
 * requested position and id. Equals and GetHashCode use the same fields, so instances work in
 * hash-based collections, and the == and != operators route to Equals. ImageSize is stored but
 * plays no part in equality or hashing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.Utility;
using garvito.ngp.BusinessLayer.Archive;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;

namespace DRAREREX.System.Video.OpenGL.Archive
{
    public class FragmentImageCacheKey
    {
        public ICameraAdapter CameraAdapter { get; private set; }
        public IEnumerable<IArchiveDataSource> Archives { get; private set; }
        public DateTime RequestedPosition { get; private set; }
        public Guid Id { get; private set; }
        public Size ImageSize { get; private set; }

        public FragmentImageCacheKey(ICameraAdapter cameraAdapter, IEnumerable<IArchiveDataSource> archives, DateTime requestedPosition, Guid id, Size imageSize)
        {
            CameraAdapter = cameraAdapter;
            Archives = archives;
            RequestedPosition = requestedPosition;
            Id = id;
            ImageSize = imageSize;
        }

        public override bool Equals(object obj)
        {
            FragmentImageCacheKey key = obj as FragmentImageCacheKey;
            if (key == null)
                return false;

            // The camera adapter is compared with ==, which for an interface type compares
            // references. Archives match when both are null, or when both have the same count and
            // every element of the other key's archives occurs in this one. Order is therefore
            // ignored, so {A, B} equals {B, A}.
            return key.CameraAdapter == CameraAdapter &&
                   (key.Archives == null || Archives == null
                       ? key.Archives == null && Archives == null
                       : key.Archives.Count() == Archives.Count() && !key.Archives.Except(Archives).Any()) &&
                   key.RequestedPosition == RequestedPosition &&
                   key.Id == Id;
        }

        public override int GetHashCode()
        {
            // Archives add only their count, not their elements, so reordered archive lists still
            // hash alike, which keeps the hash consistent with Equals.
            return HashCodeUtility.Hash(
                HashCodeUtility.Hash(
                HashCodeUtility.Hash(
                HashCodeUtility.Hash(HashCodeUtility.SEED, CameraAdapter), Archives == null ? 0 : Archives.Count()), RequestedPosition), Id);
        }

        public static bool operator ==(FragmentImageCacheKey a, FragmentImageCacheKey b)
        {
            // If both are null, or both are same instance, return true.
            if (object.ReferenceEquals(a, b))
            {
                return true;
            }

            // If one is null, but not both, return false.
            if (((object)a == null) || ((object)b == null))
            {
                return false;
            }

            // Return true if the fields match:
            return a.Equals(b);
        }

        public static bool operator !=(FragmentImageCacheKey a, FragmentImageCacheKey b)
        {
            return !(a == b);
        }
    }
}
