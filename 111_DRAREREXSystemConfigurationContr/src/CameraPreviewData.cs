using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;

namespace DRAREREX.System.Configuration.Controllers
{
	/// <summary>
	/// Данные для предварительного просмотра камеры
	/// </summary>
	public class CameraPreviewData
	{
		/// <summary>
		/// Снимок камеры.
		/// </summary>
		public IDeviceSnapshot Snapshot { get; set; }

		/// <summary>
		/// Данные видео
		/// </summary>
		public IVideoData VideoData { get; set; }
		
		/// <summary>
		/// Идентификатор окна просмотра
		/// </summary>
		public int ViewportId { get; set; } = -1;
		
		/// <summary>
		/// Домен к которому относится камера
		/// </summary>
		public string Domain { get; set; }

		/// <summary>
		/// Название камеры
		/// </summary>
		public string CameraName { get; set; }
	}
}
