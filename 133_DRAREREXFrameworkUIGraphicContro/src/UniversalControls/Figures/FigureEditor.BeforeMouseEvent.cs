using System;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Figures
{
	public partial class FigureEditor
	{
		/// <summary>
		/// ITopControlForDevicePreview's (TitlesView raises it before its own handling): this older
		/// editor lets no subscriber cancel its mouse handling, so it never raises it.
		/// </summary>
#pragma warning disable 67
		public event EventHandler<CancelDataEventArgs<ChainedMouseEventArgs>> BeforeMouseEvent;
#pragma warning restore 67
	}
}
