/*
 * Disposable manager that shows or hides a map toolbar, animated or at once, and checks for
 * unsaved changes and errors.
 */
namespace DRAREREX.System.Map.Contracts
{
	using global::System;
	using Framework.UI.Contracts.GraphicControls.MapToolbar;

	public interface IMapToolbarManager : IDisposable
	{
		IMapToolbar MapToolbar { get; }

		int MapToolbarAppearanceAnimationTime { get; set; }

		void ShowAnimated();

		void ShowImmediately();

		void HideAnimated();

		void HideImmediately();

		bool CheckForUnsavedChangesAndErrors();
	}
}
