using DRAREREX.Framework.UI.Contracts.WinFormsControls.TextEditorControl;
using DRAREREX.Framework.Utility.CustomUIA;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ImageButton
{
	/// <summary>
	/// Represents <see cref="IImageButton"/> that allow to edit content of <see cref="IImageButton.Label"/>.
	/// NOTE : Using <see cref="IUIAProviderSupport.SupportedPattern"/> you can set one of "InvokePattern", "ButtonPattern" or "GridItemPattern" patterns.
	/// NOTE : Using <see cref="IUIAProviderSupport.UIAProviderLocation"/> you can define if provider is container (<see cref="ControlUtility.UIAProviderLocation.CONTAINER"/>) or not (<see cref="ControlUtility.UIAProviderLocation.CONTAINED"/>)
	/// </summary>
	public interface IButtonWithEditableText : IImageButton, IUIAProviderSupport, IUIAObjectGuidSupport, IUIAHelpTextSupport
	{
		///<summary>
		/// Indicates whether text can be edited.
		/// </summary>
		bool CanEditText { get; }

		/// <summary>
		/// Adds <see cref="ITextEditorControl"/> as Editor to Button.<see cref="IImageButton.TextLabel"/>.
		/// </summary>
		/// <param name="editor">
		/// The editor control auto gererated as <see cref="IWinFormsControlAdapter{ITextEditorControl}"/>
		/// </param>
		void SetTextEditorConstraints(IWinFormsControlAdapter<ITextEditorControl> editor);

		///<summary>
		/// Makes label invisible
		/// </summary>
		void HideLabel();

		///<summary>
		/// Makes label visible
		/// </summary>
		void ShowLabel();
	}
}
