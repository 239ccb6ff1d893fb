/*
 * Holds a track request that carries an IMqQuery for a camera and time range. Equality and hashing
 * add the query, VmdaSource and IsHeatMap to the base request's own comparison.
 */
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.SystemEvents.AsyncProcessor;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Model.AsyncProcessor;
using System;

namespace DRAREREX.System.Video.OpenGL.AsyncProcessor
{
    public class MomentQuestRequest : BaseQueryRequest, IMomentQuestRequest, ITrackRequest
    {
        public DRAREREX.BusinessLayer.Contracts.IMqQuery Query { get; }

        public string VmdaSource { get; }
        public int Progress { get; set; }
        public bool IsHeatMap { get; }
        public MomentQuestRequest(Guid trackId, ICameraAdapter camera, DRAREREX.BusinessLayer.Contracts.IMqQuery query, string vmdaSource, TimeRange range, bool isHeatMap)
            : base(trackId, range, camera)
        {
            Query = query;
            VmdaSource = vmdaSource;
            IsHeatMap = isHeatMap;
            // Progress starts at -1 and stays writable. It is left out of Equals and GetHashCode,
            // so updating it never changes equality.
            Progress = -1;
        }

        public override bool Equals(object obj)
        {
            if (base.Equals(obj) == false)
                return false;

            // Any IMomentQuestRequest implementation can compare equal here, not only this class.
            var request = obj as IMomentQuestRequest;
            if (request == null)
                return false;

            // The casts force reference comparison of Query, so two separate query objects with
            // the same content are unequal. VmdaSource is compared by string value.
            return (object)Query == (object)request.Query &&
                VmdaSource == request.VmdaSource &&
                IsHeatMap == request.IsHeatMap;
        }

        public override int GetHashCode()
        {
            // This hashes the same fields Equals compares, keeping equal requests on equal hashes.
            var hash = HashCodeUtility.GetHashForObjects(base.GetHashCode(), Query, VmdaSource, IsHeatMap);
            return hash;
        }
    }
}
