/*
 * Serializable style that holds the left indent of the preview's digital zoom control.
 */
using System;
using DRAREREX.Framework.UI.Contracts.GraphicControls.MapPreview;

namespace DRAREREX.Framework.UI.GraphicControls.MapPreview
{
	[Serializable]
	public class MapPreviewStyle : IMapPreviewStyle
	{
		public int DigitalZoomLeftIndent { get; set; }
	}
}
