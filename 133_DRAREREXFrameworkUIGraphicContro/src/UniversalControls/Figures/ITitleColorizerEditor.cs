using System.Drawing;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Figures
{
	/// <summary>
	/// The title-area editor a TitleColorizer paints for: the running TitlesView, or its older
	/// generation FigureEditor. Its background colours carry the editor's opacity.
	/// </summary>
	public interface ITitleColorizerEditor
	{
		Color BackColorOpacity { get; }

		Color SearchTextBackColorOpacity { get; }

		Color GetBackColorOpacity(Color backColor);
	}
}
