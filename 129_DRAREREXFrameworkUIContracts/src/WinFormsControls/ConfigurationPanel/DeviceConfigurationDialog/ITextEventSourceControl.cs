using System.Drawing;
using DRAREREX.Framework.Utility;
using static Norvivio.Bl.Primitive.KeyWords.Types;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog
{
	/// <summary>
	/// Property grid of a text event source (for example a cash register) with a preview of the
	/// camera its text is laid over, the area and opacity of the titles and the highlighted key
	/// words.
	/// </summary>
	public interface ITextEventSourceControl : IGridControl
	{
		ITextSourcePreview Preview { get; }

		/// <summary>
		/// Id of the camera chosen in the preview.
		/// </summary>
		string Camera { get; set; }

		/// <summary>
		/// Where the titles are drawn over the video.
		/// </summary>
		RectangleF Area { get; set; }

		double Opacity { get; set; }

		KeyWord[] Keywords { get; set; }

		event DataEventHandler<string> CameraSelected;

		event DataEventHandler<KeyWord[]> KeyWordsChanged;

		event DataEventHandler<RectangleF> TitlesBoundsChanged;

		event DataEventHandler<double> TitlesOpacityChanged;
	}
}
