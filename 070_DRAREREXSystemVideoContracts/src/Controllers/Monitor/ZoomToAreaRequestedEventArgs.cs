using System;
using System.Drawing;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;

namespace DRAREREX.System.Video.Contracts.Controllers.Monitor
{
	/// <summary>
	/// Описывает параметры отображения сложной камеры на отдельном канале
	/// и параметры перехода в режим приближения на панораме камеры.
	/// </summary>
	public class ZoomToAreaRequestedEventArgs : EventArgs
	{
		/// <summary>
		/// Mutable settings object. All properties are set by the caller and none are checked here.
		/// </summary>
		public int LinkedMessageBoard { get; set; }

		/// <summary>
		/// Камера. 
		/// Вовзращает конкретный инстанс, который надо использовать при заводе видео
		/// <see cref="IMonitorController.ConnectToArchive"/> <see cref="IMonitorController.ConnectToLive"/>
		/// </summary>
		public ICameraAdapter Camera { get; set; }

		/// <summary>
		/// Область выбранного канала, блок действий с которой следует выполнить.
		/// </summary>
		/// <remarks>
		/// Координаты поля задаются в относительных размерах (значения по осям x и y в диапазоне [0,1)).
		/// </remarks>
		public RectangleF ZoomedArea { get; set; }

		/// <summary>
		/// Объект, описывающий склейку, нарезаемую сложной камерой.
		/// </summary>
		public IVideoStitching VideoStitching { get; set; }
	}
}
