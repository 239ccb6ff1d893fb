namespace DRAREREX.Framework.UI.GraphicControls.FallbackFont
{
	/// <summary>
	/// Font a renderer falls back to, passed where a font's GDI character set goes
	/// (VideoFrameDetectorTrackingDrawer); Tahoma takes the default character set.
	/// </summary>
	public enum FallbackFontType : byte
	{
		Tahoma = 1
	}
}
