using System.Drawing;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;

namespace Norvivio.Bl.Bookmarks
{
    /// <summary>
    /// What the client's bookmark makers (119 ControllerManager, MessageBoardController) set on a new
    /// bookmark beside the message's fields: a title and user name to show, and the camera it is
    /// made on. None of them is sent to the server.
    /// </summary>
    public sealed partial class Bookmark
    {
        /// <summary>
        /// Where the bookmark's note sits on the frame when nobody placed it (relative x, y, width, height).
        /// </summary>
        public static readonly RectangleF DEFAULT_BOUNDARY = UserComment.DEFAULT_BOUNDARY;

        public string Title { get; set; }

        public string UserName { get; set; }

        public ICameraAdapter PrimaryCamera { get; set; }

        /// <summary>
        /// Makes the camera (by access point) the bookmark's only camera.
        /// </summary>
        public void SetCamera(string cameraAccessPoint)
        {
            CameraDescriptions = new CameraDescriptions { Descriptions = { new CameraDescription { CameraAccessPoint = cameraAccessPoint } } };
        }
    }

    public sealed partial class Boundary
    {
        public static Boundary ToBoundary(RectangleF rectangle)
        {
            return new Boundary { X = rectangle.X, Y = rectangle.Y, W = rectangle.Width, H = rectangle.Height };
        }
    }
}
