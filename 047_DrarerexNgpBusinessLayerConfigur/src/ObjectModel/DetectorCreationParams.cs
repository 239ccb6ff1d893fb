/*
 * Each option is its own bit, so options combine with OR; for example, AVVideo | AppData = 1 + 128
 * = 129.
 */
namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.ObjectModel
{
	public enum DetectorCreationParams
	{
		None = 0,
		AVVideo = 1 << 0,
		AVAudio = 1 << 1,
		AVFace = 1 << 2,
		AppData = 1 << 7,
		HumanBone = 1 << 8,
		Mask = 1 << 9,
		ObjectTracker = 1 << 10,
		NeuroTracker = 1 << 11,
		TemperatureMatrix = 1 << 12,
        DepthMask = 1 << 13
	}
} 
