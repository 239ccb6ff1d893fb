/*
 * Extends the viewport request with the LPR text, camera adapter and time precision that QueryLPR
 * also takes.
 */
using System;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Video.Contracts.Model.AsyncProcessor
{
    public interface ILPRRequest : IViewportIdRequest
    {
        string LPRText { get; }
        ICameraAdapter CameraAdapter { get; }
        TimeSpan Precision { get; }
    }
}
