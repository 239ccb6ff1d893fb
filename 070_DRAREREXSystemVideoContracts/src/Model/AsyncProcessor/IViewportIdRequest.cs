/*
 * Minimal request contract: the viewport it belongs to and a replaceable time range.
 */
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Video.Contracts.Model.AsyncProcessor
{
    public interface IViewportIdRequest
    {
        int ViewportId { get; }
        TimeRange Range { get; set; }
    }
}
