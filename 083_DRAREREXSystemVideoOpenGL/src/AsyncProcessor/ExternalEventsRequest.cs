using System;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Model.AsyncProcessor;

namespace DRAREREX.System.Video.OpenGL.AsyncProcessor
{
    /// <summary>
    /// Request for the external (title) events of one track, time range and camera that hold a text.
    /// </summary>
    public class ExternalEventsRequest : BaseQueryRequest, IExternalEventsRequest
    {
        public ExternalEventsRequest(Guid trackId, string titleText, TitleSearchType titleSearchType, TimeRange range, ICameraAdapter camera)
            : base(trackId, range, camera)
        {
            TitleText = titleText;
            TitleSearchType = titleSearchType;
        }

        public string TitleText { get; }

        public TitleSearchType TitleSearchType { get; }

        public override bool Equals(object obj)
        {
            return base.Equals(obj) && obj is ExternalEventsRequest other && TitleText == other.TitleText && TitleSearchType == other.TitleSearchType;
        }

        public override int GetHashCode()
        {
            return HashCodeUtility.GetHashForObjects(base.GetHashCode(), TitleText, TitleSearchType);
        }
    }
}
