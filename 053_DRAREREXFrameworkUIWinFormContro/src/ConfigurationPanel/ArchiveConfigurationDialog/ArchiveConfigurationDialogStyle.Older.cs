using System.Drawing;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.ArchiveConfigurationDialog
{
	/// <summary>
	/// The older camera-by-archive grid's pictures and font; no skin names them, so each picture is a blank placeholder
	/// until one is set.
	/// </summary>
	public partial class ArchiveConfigurationDialogStyle
	{
		public Bitmap DefaultArchiveWritingFullIcon { get; set; } = new Bitmap(16, 16);
		public Bitmap DefaultArchiveWritingScalingIcon { get; set; } = new Bitmap(16, 16);
		public Bitmap ArchiveWritingFullIcon { get; set; } = new Bitmap(16, 16);
		public Bitmap ArchiveWritingScalingIcon { get; set; } = new Bitmap(16, 16);
		public Bitmap ArchiveWritingNoneIcon { get; set; } = new Bitmap(16, 16);
		public Bitmap ArchiveMappingHeaderMaskIcon { get; set; } = new Bitmap(16, 16);
		public Bitmap CameraIcon { get; set; } = new Bitmap(16, 16);
		public Font ArchiveToCameraMappingTitleFont { get; set; } = SystemFonts.DefaultFont;
	}
}
