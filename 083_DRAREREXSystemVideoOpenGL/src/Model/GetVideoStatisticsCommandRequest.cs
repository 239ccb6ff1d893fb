/*
 * Immutable request naming the viewport whose video statistics are wanted, together with the
 * grabber channel and camera feeding it. None of the three values is checked for null.
 */
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.System.Video.OpenGL.Model
{
    public class GetVideoStatisticsCommandRequest
    {
        public ushort ViewportId { get; private set; }
        public IGrabberChannel GrabberChannel { get; private set; }
        public ICameraAdapter Camera { get; private set; }

        public GetVideoStatisticsCommandRequest(ushort viewportId, IGrabberChannel grabberChannel, ICameraAdapter camera)
        {
            ViewportId = viewportId;
            GrabberChannel = grabberChannel;
            Camera = camera;
        }
    }
}
