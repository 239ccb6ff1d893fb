/*
 * One state of immersion mode, exposing its camera state and steps such as preliminary, panomorph
 * and navigation views. NextState carries another state to move to, and ImmersionExit reports
 * leaving the mode.
 */
namespace DRAREREX.System.Map.Contracts
{
	using global::System;
	using global::System.Drawing;
	using Framework.Utility;

	public interface IImmersionState : IDisposable
	{
		CameraState CameraState { get; }

		bool IsImmersionExitInProgress { get; }

		event DataEventHandler<IImmersionState> NextState;

		event EventHandler ImmersionExit;

		void AdjustCamera(bool withAnimation, CameraState state);

		void SetPreliminaryView(bool withAnimation);

		void InactivateImmersionMode(bool withAnimation);

		void SetPanomorphView(bool withAnimation, PointF sectorMouseHitPoint);

		void SetNavigationImmersionMode();
		
		void Update();

		void SetTargetSceneCameraParameters(CameraState state);

		void SetApplyButtonVisibility(bool visible = false);
	}
}
