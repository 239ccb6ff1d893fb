/*
 * A context dialog that edits a geographic map's keyword string, using a caption label above a
 * full-width text box in the base dialog's content panel. Show fills the box from the map's stored
 * keywords. Typing enables Apply only while the text differs from the stored keywords. Apply
 * writes the text back before the base handling runs. The map is dereferenced when shown, edited
 * or applied, so it must be non-null by then.
 */
using System;
using System.Drawing;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Label;
using DRAREREX.Framework.UI.Contracts.GraphicControls.MapSearchDialog;
using DRAREREX.Framework.UI.GraphicControls.Dialog;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Contracts.LayoutManager;

namespace DRAREREX.Framework.UI.GraphicControls.MapSearchDialog
{
	public sealed class MapSearchDialog : BaseContextDialog, IMapSearchDialog
	{
		#region Constants

		public const string SKIN_ID = "4F5204D8-5BC8-46DC-B8D3-1C2DEB61FAAC";

		#endregion

		#region Fields

		private readonly IGeoMap _map;

		//Containers.
		private readonly UniversalControls.Label _keywordsName = new UniversalControls.Label(null);

		//Text boxes.
		private readonly UniversalControls.TextBox _keywordsBox = new UniversalControls.TextBox(true, true);

		#endregion
		
		#region Constructors & Destructor
		
		public MapSearchDialog(IUIControlsFactory factory, IGraphicControlRenderer renderer, IGeoMap map)
			: base(SKIN_ID, factory, renderer)
		{
			Caption = StringResources.MapSearchDialog_Caption;
			// The dialog is placed on the factory's top layer.
			Layer = factory.LayerFactory.GetTopLayer();
			// Apply starts disabled and is enabled only by keywordsTextChanged.
			ApplyButton.IsEnabled = false;
			_map = map;
		}

		#endregion
		
		public override void Show(IBaseRootPane rootPane, ContentAlignment alignment, Point location)
		{
			base.Show(rootPane, alignment, location);

			// The box is filled after the base Show, so it reflects the map's keywords each time
			// the dialog opens.
			_keywordsBox.Text = _map.Keywords;
		}

		#region IDisposable Members
		
		public override void Dispose()
		{
			base.Dispose();

			// This detaches the handler attached in InitControls.
			_keywordsBox.TextChanged -= keywordsTextChanged;
		}
		
		#endregion
		
		#region Protected methods
		
		protected override void InitControls()
		{
			base.InitControls();

			// Header name.
			_keywordsName.Text = StringResources.MapSearchDialog_Keywords;

			_keywordsBox.TextChanged += keywordsTextChanged;
			
			// Add controls to container.
			ContentPanel.Controls.Add(_keywordsName);
			ContentPanel.Controls.Add(_keywordsBox);
		}

		/// <summary>
		/// The label sits 5 pixels below the panel's top and the box 5 pixels below the label,
		/// stretched across the panel. The buttons are then anchored to the box.
		/// </summary>
		protected override void UpdateConstraint()
		{
			// Set header name constraint.
			ContentPanelLayout.SetConstraint(Edge.Top, _keywordsName, 5,
			                                 Edge.Top, ContentPanel);
			ContentPanelLayout.SetConstraint(Edge.Left, _keywordsName, 0,
			                                 Edge.Left, ContentPanel);

			// Set name constraint.
			ContentPanelLayout.SetConstraint(Edge.Top, _keywordsBox, 5,
			                                 Edge.Bottom, _keywordsName);
			ContentPanelLayout.SetConstraint(Edge.Left, _keywordsBox, 0,
			                                 Edge.Left, ContentPanel);
			ContentPanelLayout.SetConstraint(Edge.Right, _keywordsBox, 0,
			                                 Edge.Right, ContentPanel);

			// Устанавливаем контекст для панелей, имен елементов и кнопок. Размеры окна зависят от размеров контента.
			SetButtonsConstraint(_keywordsBox);
		}

		protected override void ApplyButtonClicked()
		{
			_map.Keywords = _keywordsBox.Text;
			base.ApplyButtonClicked();
		}

		#endregion
		
		#region Private methods
		
		private void keywordsTextChanged(object sender, EventArgs eventArgs)
		{
			// An empty string and null are both turned into null, so an empty box against unset
			// keywords is not a change. For example, "" versus "" keeps Apply disabled, while "a"
			// versus "" enables it.
			string lastKeyboardUpCaption = !string.IsNullOrEmpty(_map.Keywords) ? _map.Keywords : null;
			string currentKeyboardUpCaption = !string.IsNullOrEmpty(_keywordsBox.Text) ? _keywordsBox.Text : null;

			ApplyButton.IsEnabled =  lastKeyboardUpCaption != currentKeyboardUpCaption;
		}

		#endregion

		#region IBaseContextDialog implementation
		
		/// <summary>
		/// This dialog has no controls whose visibility changes, so the override is empty.
		/// </summary>
		protected override void UpdateControlsVisibility()
		{
		}
		
		#endregion
	}
}
