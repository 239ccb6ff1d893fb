/*
 * Image button renderer that takes the image bounds from the button viewed as an
 * IVirtualVideoWallButton and ignores the image size it is given.
 */
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ImageButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.DesktopLayout;
using DRAREREX.Framework.Utility;
namespace DRAREREX.Framework.UI.GraphicControls.OpenGL.Renderers;
public class VideoWallButtonRenderer : ImageButtonRenderer
{
	protected override Rectangle GetImageBounds(IImageButton button, Size imageSize)
	{
		IVirtualVideoWallButton virtualVideoWallButton = button.As<IVirtualVideoWallButton>();
		return virtualVideoWallButton.VideoWallImageBounds;
	}
}
