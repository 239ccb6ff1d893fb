/*
 * Settings contract for a video buffer: a size, an activity check and a copy method.
 */
namespace DRAREREX.BusinessLayer.Contracts.Configuration.Camera
{
	public interface IVideoBufferSettings
	{
		uint BufferSize { get; set; }
		bool IsActive();
		IVideoBufferSettings Clone();
	}
}
