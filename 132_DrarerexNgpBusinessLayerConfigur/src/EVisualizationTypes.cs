/*
 * Enumerates visualization kinds as Unknown, Polyline or Image, with Unknown at zero.
 */
namespace Drarerex.Ngp.BusinessLayer.Configuration
{
	public enum EVisualizationTypes
	{
		Unknown = 0,
		Polyline = 1,
		Image = 2,
	}
}
