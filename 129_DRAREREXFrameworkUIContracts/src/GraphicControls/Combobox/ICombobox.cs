using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.CustomUIA;
using System;
using System.Collections.Generic;


namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Combobox
{
	/// <summary>
	/// Represents populated list of controls in a <see cref="DRAREREX.Framework.UI.Contracts.WinFormsControls.TextEditorControl.ITextEditorControl">TextEditorControl</see> 
	/// box requiring a specific input<br/>
	/// a <see cref="ISimpleButton">SimpleButton</see> organized in a <see cref="Layout.ColumnLayoutManager.ColumnLayoutManager">vertical list</see> displayed in a
	/// a <see cref="IContainer">container</see> ideal to be placed right below the aforementioned TextEditorControl<br/>
	/// NOTE : Using <see cref="IUIAProviderSupport.SupportedPattern"/> you can set one of "InvokePattern", "ButtonPattern" or "GridItemPattern" patterns.
	/// NOTE : Using <see cref="IUIAProviderSupport.UIAProviderLocation"/> you can define if provider is container (<see cref="ControlUtility.UIAProviderLocation.CONTAINER"/>) or not (<see cref="ControlUtility.UIAProviderLocation.CONTAINED"/>)
	/// </summary>
	public interface ICombobox : IGraphicControl, IUIAProviderSupport, IUIAObjectGuidSupport, IUIAHelpTextSupport
	{
		/// <summary>
		/// Will be raised wether user clicks on one of the <see cref="ICombobox"/> <see cref="IParentWidget">ControlsContainer</see> entries
		/// </summary>
		event DataEventHandler<object> RemoveRequested;

		/// <summary>
		/// Will be raised wether something happens on any instance control both <see cref="RemoveRequested">RemoveRequested</see> and any
		/// <see cref="ISimpleButton">SimpleButton</see> in <see cref="ICombobox">ControlsContainer</see>
		/// </summary>
		event DataEventHandler<object> ItemSelected;

		/// <summary> 
		/// Raised anytime when the value of the <see cref="ICombobox">copmbobox </see> is changed.
		/// </summary>
		event EventHandler TextChanged;

		/// <summary> 
		/// Text of <see cref="ICombobox">TextEditor</see>
		/// </summary>
		string Text { get; set; }

		/// <summary> 
		/// Switch remove button visibility. True is visible.
		/// </summary>
		bool IsItemRemovable { get; set; }

		/// <summary> 
		/// Getter/setter determining wether the textbox is of a readonly type
		/// </summary>
		bool IsTextReadonly { get; set; }

		/// <summary>
		/// Updates the combobox entries
		/// </summary>
		/// <param name="items">keyvalyes is a pair of object value and Displayed text</param>
		void UpdateComboboxItems(IDictionary<object, string> items);

		/// <summary>
		/// Updates <see cref="Text"/> without raising <see cref="TextChanged">TextChanged</see> in an effort to avoid loop.
		/// </summary>
		/// <param name="newText">
		/// The text to set
		/// </param>
		void InitializeText(string newText);
	}
}
