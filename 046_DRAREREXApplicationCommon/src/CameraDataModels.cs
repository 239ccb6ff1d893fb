/*
 * Plain data carriers for camera queries: CameraResponse adds camera, layout and display ids, each
 * empty by default, plus a CameraInfo array that stays null until set.
 */
namespace DRAREREX.Application.Common
{
	public class CameraInfo
	{
		public string Id { get; set; }
		public string DisplayName { get; set; }
		public string Name { get; set; }
		public int Position { get; set; }
		public string State { get; set; }
	}

	public class CameraResponse : Response
	{
		public string CameraId { get; set; } = string.Empty;
		public string LayoutId { get; set; } = string.Empty;
		public string DisplayId { get; set; } = string.Empty;
		public CameraInfo[] CameraInfo { get; set; }
	}
}
