/*
 * Controller contract that sets immersion mode for a named camera and switches it off again,
 * optionally animated. It exposes activation, edit and transition state, together with the exit
 * and reset buttons.
 */
namespace DRAREREX.System.Map.Contracts
{
	using global::System;
	using global::System.Drawing;
	using Framework.UI.Contracts.GraphicControls.Button.ImageButton;

	public interface IImmersionModeController
	{
		bool IsActivated { get; }

		bool IsEditMode { get; set; }

		bool IsStateChanging { get; }

		bool IsImmersionExitInProgress { get;  }

		event EventHandler ActivatedChanged;

		event EventHandler SetNavigationImmersionMode;

		void SwitchOffImmersionMode(bool withAnimation = false);

		IImageButton ImmersionModeExitButton { get; }

		IImageButton ResetAdjustButton { get; }

		void SetImmersionStateForSelectedCamera(string cameraName, PointF? cameraSectorHitPoint = null);
	}
}
