/*
 * Judges a camera's checked-state change, given the camera and an isChecked flag, and returns a
 * bool.
 */
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls
{
	public interface IItemCheckStrategy
	{
		bool ProcessCameraCheckedChanging(ICameraAdapter camera, bool isChecked);
	}
}
