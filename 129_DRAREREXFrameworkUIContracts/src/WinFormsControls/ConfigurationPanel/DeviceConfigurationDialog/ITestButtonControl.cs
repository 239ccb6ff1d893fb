using System;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog
{
	/// <summary>
	/// Property grid with preview and a button that tests the selected object.
	/// </summary>
	public interface ITestButtonControl : IGridWithPreview
	{
		/// <summary>
		/// Raised when the test button is pressed.
		/// </summary>
		event EventHandler ObjectTestRequested;

		bool TestComponentEnabled { get; set; }

		void SetCaptionAndTooltipForTestButton(string caption, string tooltip);
	}
}
