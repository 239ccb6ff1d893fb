/*
 * Joins the graphic-controls and WinForms-controls factories into one contract, so an implementer
 * supplies both sets of members plus a detector metadata image box and an HSV control.
 */
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ImageBox;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.HsvControl;

namespace DRAREREX.Framework.UI.Contracts.Factories
{
	public interface IUIControlsFactory : IGraphicControlsFactory, IWinFormsControlsFactory
	{
		IDetectorMetadataImageBox CreateDetectorMetadataImageBox(string skinId);

		IHsvControl CreateHSVControl();
	}
}
